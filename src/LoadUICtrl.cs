/*
 * The loading screen shown on the first lobby entry of a run. ShowLoading opens the loading view
 * (Prefabs/Common/LoadingUI) through UIManager; its LoadUICtrl closes it when canFinish reports
 * ready or, at the latest, after the given seconds on the frame clock, and then runs onDone.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class LoadUICtrl : MonoBehaviour
{
    private static GameAsset s_LoadingUI = new GameAsset("common", "Prefabs/Common/LoadingUI");

    private float m_MaxTime, m_UseTime;
    private Func<bool> m_CanFinish;
    private UnityAction m_OnDone;
    private bool m_IsLoading;

    public static void ShowLoading(float maxTime, Func<bool> canFinish, UnityAction onDone)
    {
        SingleObject<UIManager>.instance.OpenUI(s_LoadingUI, null, (GameObject obj) =>
        {
            LoadUICtrl ctrl = obj.GetComponent<LoadUICtrl>();
            if (ctrl == null)
            {
                ctrl = obj.AddComponent<LoadUICtrl>();
            }
            ctrl.m_MaxTime = maxTime;
            ctrl.m_UseTime = 0;
            ctrl.m_CanFinish = canFinish;
            ctrl.m_OnDone = onDone;
            ctrl.m_IsLoading = true;
        });
    }

    private void Update()
    {
        if (!m_IsLoading)
        {
            return;
        }
        m_UseTime += Time.deltaTime;
        if (m_UseTime < m_MaxTime && (m_CanFinish == null || !m_CanFinish()))
        {
            return;
        }
        m_IsLoading = false;
        UnityAction onDone = m_OnDone;
        m_OnDone = null;
        SingleObject<UIManager>.instance.Close(s_LoadingUI);
        if (onDone != null)
        {
            onDone();
        }
    }
}
