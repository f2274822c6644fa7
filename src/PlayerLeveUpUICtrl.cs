/*
 * Shows a level-up or bonus reward pop-up that counts a coin amount up, gives it to the player,
 * then fades out and closes. ShowPlayerLevelUp or ShowBoundGameWin must set m_WinCount before
 * Start runs. Start builds a four-second timeline: it fades in and counts from 0 up to the amount
 * over 1 second. At 1.5 seconds it counts back to 0 and adds the coins, at 3.5 it fades out, and
 * at 4 it closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerLeveUpUICtrl : MonoBehaviour {

    private GameObject m_CoinPrefab;
    private int m_WinCount;

    // Use this for initialization
    private void Start ()
	{
        GameObject reawad = transform.Find("ReWard").gameObject;
        m_CoinPrefab = transform.Find("Coin").gameObject;

        TextNumberLerp.TextLerp(reawad, 0, m_WinCount, 1, delegate (float num) {
            return Mathf.FloorToInt(num).ToString();
        });

		SingleObject<SchudleManger>.instance.MustExecuteSchudle(delegate ()
        {
            if (TopBarCtrl.instance != null)
            {
                // Refreshes the shown level just before closing.
                TopBarCtrl.instance.UpdateLevel();
            }
            SingleObject<UIManager>.instance.Close(UIType.BingoTimePayerUpLevel);
        }, 4);

        GetComponent<CanvasGroup>().alpha = 0;
        ColorAnimation.OnlyCanvasGroup(gameObject, 1, PlayerGlobalData.openUIUseTime);
        SingleObject<SchudleManger>.instance.MustExecuteSchudle(delegate() 
        {
            ColorAnimation.OnlyCanvasGroup(gameObject, 0, 0.5f);
        }, 3.5f);

		//动画结束后添加金币到玩家身上
        SingleObject<SchudleManger>.instance.MustExecuteSchudle(delegate ()
        {
            TextNumberLerp.TextLerp(reawad, m_WinCount, 0, 1, delegate (float num) {
                return Mathf.FloorToInt(num).ToString();
            });
            // With a top bar, the coins are added through its animated counter and flying coins
            // head to its coin icon. Without one, they go straight into PlayerGlobalData and no
            // coins fly.
            if (TopBarCtrl.instance != null)
            {
                TopBarCtrl.instance.LerpAddCoin(m_WinCount, 1);
            }
            else
            {
                PlayerGlobalData.PlayerCoinCount += m_WinCount;
                return;
            }

            ShowCotiuneFlayObj(m_CoinPrefab, m_CoinPrefab.transform.position, TopBarCtrl.instance.coinPos.position, 0.5f, 0.2f, 6, null);
        }, 1.5f);
	}

    private void OnDestroy()
    {
    }

    public void ShowBoundGameWin(int count)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_fly);
        // A bonus win hides the level number, which only ShowPlayerLevelUp fills in.
        transform.Find("PlayerLevel").gameObject.SetActive(false);
        m_WinCount = count;
    }

    public void ShowPlayerLevelUp(int count,int level)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_level_up);
        m_WinCount = count;
        transform.Find("PlayerLevel").GetComponent<Text>().text = level.ToString();
    }

    private void ShowCotiuneFlayObj(GameObject prefab,Vector3 startPos, Vector3 endPos, float time,float delay,int count,UnityAction callback)
    {
        SingleObject<SchudleManger>.instance.Schudle(delegate ()
        {
            // Each copy is cloned from the hidden Coin child, placed at startPos, moved to endPos
            // over time, and destroyed once that time is up.
            GameObject temp = GameObject.Instantiate(prefab);
            temp.SetActive(true);
            temp.transform.SetParent(transform, false);
            temp.transform.position = startPos;

            iTween.LinerMoveTo(temp, endPos, time);


            SingleObject<SchudleManger>.instance.MustExecuteSchudle(delegate ()
            {
                GameObject.Destroy(temp);
                if (callback != null)
                {
                    callback();
                }
            }, time);
        }, delay, true, count);
    }
}
