/*
 * Sends purchase requests by product id to the platform store and returns each result to a
 * callback kept per id. On iPhone the request is completed right away through OnProcessPurchase;
 * otherwise the current Android activity's Pay method is called, and the result arrives later
 * through OnProcessPurchase or OnPurchaseFailed with the same id. Every started id is also saved
 * to PlayerPrefs as JSON, so CheckPurchase can later ask the activity about ids left pending and
 * reissue completed ones through the shop UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shared instance through the SingleObject base.
/// </summary>
public class UnityInAppPurchManager : SingleObject<UnityInAppPurchManager> {

    /// <summary>
    /// 完好购买数据回调事件
    /// </summary>
    private Dictionary<string, UnityAction<bool, string>> m_AllCallback = new Dictionary<string, UnityAction<bool, string>>();

    /// <summary>
    /// IAP配置
    /// </summary>
    public static string[] myGoods = new string[] {
        "com.cyrevan.casino888.300kcoins",//金币
        "com.cyrevan.casino888.120kcoins",//金币
        "com.cyrevan.casino888.40kcoins",//金币
        "com.cyrevan.casino888.15kcoins",//金币
        "com.cyrevan.casino888.3kcoins",//金币
        "com.cyrevan.casino888.2500gems",//钻石
        "com.cyrevan.casino888.1100gems",//钻石
        "com.cyrevan.casino888.300gems",//钻石
        "com.cyrevan.casino888.120gems",//钻石
        "com.cyrevan.casino888.30gems",//钻石
        "com.cyrevan.casino888.removeads",//去除广告
        "com.cyrevan.casino888.x15",//收益15倍
        "com.cyrevan.casino888.x30",//收益30倍
        "com.cyrevan.casino888.3balls",//3个三连球
        "com.cyrevan.casino888.rocket"//小火箭
    };
   
    /// <summary>
    /// 发起购买
    /// </summary>
    /// <param name="id">商品ID</param>
    public void Purch(string id, UnityAction<bool, string> callback) {
        // The id is recorded and saved before dispatch, and happenIAP lets the next CheckPurchase
        // run.
        StartBuy(id);
        happenIAP = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // One pending callback per id; a second request while the first is open gets false
            // with "Double buy".
            if (!m_AllCallback.ContainsKey(id)) {
                m_AllCallback.Add(id, callback);
            } else {
                callback(false, "Double buy");
                return;
            }
            OnProcessPurchase(id);
        } else {
            // Gets the current activity through the standard UnityPlayer.currentActivity bridge.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo == null) {
                callback(false, "not init unity iap");
                return;
            }
            if (!m_AllCallback.ContainsKey(id)) {
                m_AllCallback.Add(id, callback);
            } else {
                callback(false, "Double buy");
                return;
            }
            // No result here; the outcome comes back later through OnProcessPurchase or
            // OnPurchaseFailed with this id.
            jo.Call("Pay", new object[] { id });
        }
    }


    /// <summary>
    /// Purchase failure
    /// </summary>
    /// <param name="id">product ID</param>
    public void OnPurchaseFailed(string id) {
        // The entry is removed before the callback runs, so the callback can start a new purchase
        // of the same id; on failure the message string is the id.
        EndBuy(id);
        UnityAction<bool, string> callback = null;
        if (m_AllCallback.TryGetValue(id, out callback)) {
            m_AllCallback.Remove(id);
            if (callback != null)
                callback(false, id);
        }
    }

    /// <summary>
    /// 完成购买
    /// </summary>
    public void OnProcessPurchase(string id) {
        // Success path: clears the pending record and hands the id to the callback with true.
        EndBuy(id);
        UnityAction<bool, string> callback = null;
        if (m_AllCallback.TryGetValue(id, out callback)) {
            m_AllCallback.Remove(id);
            if (callback != null)
                callback(true, id);
        }

    }
    /// <summary>
    /// Ids of purchases started but not yet ended, persisted between sessions.
    /// </summary>
    IAPHelperData iAPHelperData;


    #region --- 补发处理 ---

    void Awake() {
        InitData();
    }

    void InitData() {

        iAPHelperData = new IAPHelperData();
        // When the key is missing, the list starts empty.
        if (PlayerPrefs.HasKey("IAPHelperData")) {
            iAPHelperData = JsonUtility.FromJson<IAPHelperData>(PlayerPrefs.GetString("IAPHelperData"));
        }
        for (int i = 0; i < iAPHelperData.purchaseId.Count; i++) {
            Debug.Log(iAPHelperData.purchaseId[i]);
        }
    }

    void SaveData() {
        string data = JsonUtility.ToJson(iAPHelperData);
        PlayerPrefs.SetString("IAPHelperData", data);
    }



    /// <summary>
    /// Every call appends and saves, so the same id can appear more than once.
    /// </summary>
    public void StartBuy(string id) {
        iAPHelperData.purchaseId.Add(id);
        SaveData();
    }

    /// <summary>
    /// List.Remove drops only the first matching entry; with delete false this only saves again.
    /// </summary>
    public void EndBuy(string id, bool delete = true) {
        if (delete) {
            iAPHelperData.purchaseId.Remove(id);
        }
        SaveData();
    }


    /// <summary>
    /// Starts true so the first CheckPurchase of a session runs; each check clears it and each
    /// Purch sets it again.
    /// </summary>
    bool happenIAP = true;
    /// <summary>
    /// 检查充值数据
    /// </summary>
    public void CheckPurchase() {
        if (!happenIAP)
            return;
        happenIAP = false;
        if (iAPHelperData == null)
            return;
        // Pending ids are not checked on iPhone.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            return;
        }

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Walks backward so EndBuy's removals do not shift entries not yet visited.
        for (int i = iAPHelperData.purchaseId.Count - 1; i >= 0; i--) {
            string purchase = iAPHelperData.purchaseId[i];
            // Asks the activity whether this pending purchase went through.
            bool isCompleted = jo.Call<bool>("CheckPurchaseAgain", purchase);
            if (isCompleted) {
                Debug.Log("执行 补发");
                RerutnReissue(purchase);
            }
            // Each checked id is removed from the pending list whatever the answer.
            EndBuy(purchase);
            SaveData();
        }
    }

    /// <summary>
    /// 返回补发结果
    /// </summary>
    void RerutnReissue(string id) {
        // Opens the shop first, then calls Reissue on its static instance with the id.
        SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, null, null);
        BuyCoinAndDiamonShopUICtrl.instance.Reissue(id);

    }

    void SavePurchaseId(string id) {

    }

    void DeletePurchaseId(string id) {

    }

    bool CheckPurchaseId() {
        return false;
    }
    #endregion
}

/// <summary>
/// Plain container serialized with JsonUtility under the "IAPHelperData" key.
/// </summary>
public class IAPHelperData {

    public List<string> purchaseId = new List<string>();
}
