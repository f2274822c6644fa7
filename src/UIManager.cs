/*
 * Opens and closes the UI prefabs named by GameAssets. OpenUI loads the prefab at the asset's
 * current path, makes an instance under the given parent or else the UI root (the scene's Canvas),
 * names it after the last segment of the path and keeps it under that path; opening a path that
 * is already open shows and re-uses that instance. The callback then gets the instance. Close
 * destroys the instance, or only hides it when isDestroy is false; unloadAsset then also lets
 * Resources drop the assets nothing uses any more.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIManager : SingleObject<UIManager>
{
    // 已打开的界面 以预制体路径为键
    private Dictionary<string, GameObject> m_OpenUIs = new Dictionary<string, GameObject>();

    private Transform m_UIRoot;

    /// <summary>
    /// Opens ui under parent (null: the UI root) and passes the instance to mCallBack. Callers
    /// always pass null as data.
    /// </summary>
    public void OpenUI(GameAsset ui, Transform parent = null, UnityAction<GameObject> mCallBack = null, object data = null)
    {
        GameObject obj = GetOpenUI(ui);
        if (obj == null)
        {
            obj = CreateUI(ui, parent != null ? parent : GetUIRoot());
            if (obj == null)
            {
                return;
            }
        }
        else
        {
            if (parent != null)
            {
                obj.transform.SetParent(parent, false);
            }
            obj.SetActive(true);
        }

        if (mCallBack != null)
        {
            mCallBack(obj);
        }
    }

    public void OpenUI(GameAsset ui, UnityAction<GameObject> action)
    {
        OpenUI(ui, null, action, null);
    }

    public void Close(GameAsset ui, bool isDestroy = true, bool unloadAsset = true)
    {
        GameObject obj = GetOpenUI(ui);
        if (obj == null)
        {
            return;
        }
        if (!isDestroy)
        {
            obj.SetActive(false);
            return;
        }
        m_OpenUIs.Remove(ui.prefabName);
        Destroy(obj);
        if (unloadAsset)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    private GameObject GetOpenUI(GameAsset ui)
    {
        GameObject obj;
        if (!m_OpenUIs.TryGetValue(ui.prefabName, out obj))
        {
            return null;
        }
        if (obj == null)
        {
            // Destroyed by other means (a screen may destroy itself).
            m_OpenUIs.Remove(ui.prefabName);
            return null;
        }
        return obj;
    }

    private GameObject CreateUI(GameAsset ui, Transform parent)
    {
        GameObject prefab = SingleObject<ResourceManager>.instance.LoadAsset<GameObject>(ui.group, ui.prefabName);
        if (prefab == null)
        {
            Debug.LogWarning("UIManager: no prefab at " + ui.prefabName);
            return null;
        }

        // The instance is made inactive and activated under its parent, so its scripts wake up
        // already in place in the UI tree.
        bool prefabActive = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject obj = Instantiate(prefab);
        prefab.SetActive(prefabActive);

        obj.name = GetUIName(ui.prefabName);
        obj.transform.SetParent(parent, false);
        m_OpenUIs[ui.prefabName] = obj;
        obj.SetActive(prefabActive);
        return obj;
    }

    private Transform GetUIRoot()
    {
        if (m_UIRoot == null)
        {
            Canvas canvas = FindObjectOfType<Canvas>();
            if (canvas == null)
            {
                return transform;
            }
            m_UIRoot = canvas.transform;
        }
        return m_UIRoot;
    }

    private static string GetUIName(string prefabName)
    {
        int index = prefabName.LastIndexOf('/');
        return index < 0 ? prefabName : prefabName.Substring(index + 1);
    }
}
