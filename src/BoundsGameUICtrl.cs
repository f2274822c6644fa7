/// ******************************
/// Description : 奖励箱界面逻辑控制类
/// ******************************
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Runs a bonus pick game in which boxes stacked in a five-row pyramid are opened one row at a
/// time, from the bottom up. Awake finds the child objects and loads sprites. Start clones the
/// template box into the pyramid, and ReInitUI slides the stack down and opens the current row for
/// clicks. Each click goes through OnBoxClick, which rolls GetCoinCount: a reward adds to the
/// running total and moves m_NowFloor up one row, while a miss or a reward on the top row calls
/// ShowSummary. m_CanClick blocks input during the scheduled transitions, and ShowSummary passes
/// the total to the level-up window before ColseUI fades this window out and closes it.
/// </summary>
public class BoundsGameUICtrl : MonoBehaviour
{
    private Transform m_BoxList;                  //盒子列表
    private Transform m_Hand;                     //手
    private RectTransform m_TempBox;              //临时盒子
    private Vector3 m_BoxWorldPos = Vector3.zero; //临时盒子的世界坐标
    private Text m_WinText;                       //赢得金额
    /// <summary>
    /// Box count per row, bottom to top, 15 in all. Each row takes consecutive child indices of
    /// m_BoxList: row 1 is children 5 to 8, and the top row's single box, child 14, becomes the
    /// gold box.
    /// </summary>
    private int[] m_Floors = new int[] { 5, 4, 3, 2, 1 };

    //每一层出的金币数量的概率
    private float[] m_FloorsCoinProbability = new float[] { 0.1f, 2, 0.2f, 2, 0.3f, 2, 2, 5, 3, 8 };
    private Transform m_CoinCount;                 //金币总数
    /// <summary>
    /// Parent for the floating reward labels; ClearnTempCoin destroys all of its children.
    /// </summary>
    private Transform m_CoinTemp;                  //金币隐藏处
    private Image m_Background;                    //图片背景

    //游戏逻辑
    private int m_NowFloor;                               //当前楼层
    /// <summary>
    /// Cleared while a row changes or the game ends, so clicks during the scheduled delays are
    /// ignored.
    /// </summary>
    private bool m_CanClick;                              //是否可以点击
    private int m_PlayerNowClickBoxCount;                 //玩家当前点击的区域个数
    private int m_PlayerGetCoinCount;                     //玩家获得的金币数量
    /// <summary>
    /// Row step, 15 less than the template height so that rows overlap. It is also how far the list
    /// slides down for each floor.
    /// </summary>
    private float m_BoxHeight;                            //盒子高度
    private float m_BoxWith;                              //盒子长度
    private int m_NoCoinTimes;                            //没有金币的次数
    private Vector3 m_BoxListStartPos = Vector3.zero;     //盒子列表的本地坐标原点

    /// <summary>
    /// 初始化UI
    /// </summary>
    private void Awake()
    {
        m_BoxList = transform.Find("Content/BoxList");
        m_TempBox = transform.Find("Content/Box") as RectTransform;
        m_WinText = transform.Find("Content/WinCount/Text").GetComponent<Text>();
        m_Hand = transform.Find("Content/Hand");
        m_CoinCount = transform.Find("Content/CoinCount");
        m_CoinTemp = transform.Find("Content/CoinTemp");
        // Starts fully transparent and fades in over openUIUseTime.
        GetComponent<CanvasGroup>().alpha = 0;
        ColorAnimation.OnlyCanvasGroup(gameObject, 1, PlayerGlobalData.openUIUseTime);
        m_Background = transform.Find("Content/Unimportant").GetComponent<Image>();
        m_Background.overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex() + "/" + "bg");

        //设置临时格子的图片
        var tempBoxSp = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex() + "/" + "gamebonus");
        // If the sprite fails to load, the template keeps its prefab image.
        if (tempBoxSp != null)
        {
            Image tempBoxImage = m_TempBox.GetComponent<Image>();
            tempBoxImage.sprite = tempBoxSp;
            tempBoxImage.SetNativeSize();
        }
    }

    /// <summary>
    ///划分区域 加动画
    /// </summary>
    private void Start()
    {
        m_BoxHeight = m_TempBox.sizeDelta.y - 15f;
        m_BoxWith = m_TempBox.sizeDelta.x + 5f;
        // These are captured once as fixed origins, before InitBox places the clones and before
        // ReInitUI moves the list.
        m_BoxWorldPos = m_TempBox.position;
        m_BoxListStartPos = m_BoxList.position;
        // Order matters: the boxes must exist before InitUI points the hand at child 0 and before
        // ReInitUI enables row 0.
        InitBox();
        InitUI();
        ReInitUI();
    }

    /// <summary>
    /// 初始化格子
    /// </summary>
    private void InitBox()
    {
        var m_nowIndex = 0;
        for (int i = 0; i < m_Floors.Length; i++)
        {
            for (int j = 0; j < m_Floors[i]; j++)
            {
                var index = m_nowIndex + j;
                var temp = CreateBox(index);
                // Each row shifts half a box right so it centres over the row below. For row 2,
                // box 1, the x offset is (2*0.5 + 1) = 2 box widths and the y offset is 2 row
                // heights, both scaled to world units.
                temp.position = new Vector3(m_BoxWorldPos.x + (i * m_BoxWith * 0.5f + j * m_BoxWith) * PriteSlotPlayerDataMannager.localToWroldRate.x,
                 m_BoxWorldPos.y + i * m_BoxHeight * PriteSlotPlayerDataMannager.localToWroldRate.y, m_BoxWorldPos.z);
            }
            m_nowIndex += m_Floors[i];
        }
        // Hidden after cloning so that only the clones in m_BoxList are shown.
        m_TempBox.SetParent(transform, false);
        m_TempBox.gameObject.SetActive(false);

        //设置宝箱
        var boxlast = m_BoxList.GetChild(m_BoxList.childCount - 1).GetComponent<Image>();
        boxlast.overrideSprite = SlotItemCtrl.LoadSpriteByItemType(SlotItemType.GoldBox);
        boxlast.SetNativeSize();

        //调整宝箱位置
        var pos = boxlast.transform.localPosition;
        boxlast.transform.localPosition = new Vector3(pos.x, pos.y - 15f, pos.z);
    }

    /// <summary>
    /// 创建格子
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Transform CreateBox(int index)
    {
        var go = Instantiate(m_TempBox.gameObject);
        go.SetActive(true);
        go.transform.SetParent(m_BoxList, false);
        var boxCom = go.GetComponent<Button>();
        // Each closure captures its own index, so every button reports its own child position in
        // m_BoxList.
        boxCom.onClick.AddListener(() => { OnBoxClick(index); });
        // All boxes start disabled; ReInitUI enables them one row at a time.
        boxCom.interactable = false;
        return go.transform;
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitUI()
    {
        m_WinText.text = "0";
        ShowHand(m_BoxList.GetChild(0).position);
    }

    //反初始化界面
    private void ReInitUI()
    {
        // For floor 1: boxCount is 9 and beforBox is 5. Children 0 to 4 are hidden and children 5
        // to 8 become clickable, while rows above stay disabled.
        var boxCount = GetBoxCountByLevel(m_NowFloor);
        var beforBox = 0;
        if (m_NowFloor > 0)
        {
            beforBox = GetBoxCountByLevel(m_NowFloor - 1);
        }
        // Slides the list down one row height per floor, so the current row sits where row 0
        // started.
        iTween.LinerMoveTo(m_BoxList.gameObject, new Vector3(m_BoxListStartPos.x, m_BoxListStartPos.y - m_NowFloor * m_BoxHeight * PriteSlotPlayerDataMannager.localToWroldRate.y, m_BoxListStartPos.z), 0.5f);
        // Waits the same 0.5 seconds as the slide before enabling clicks.
        SingleObject<SchudleManger>.instance.Schudle(delegate
        {
            for (int i = 0; i < m_BoxList.childCount; i++)
            {
                var temp = m_BoxList.GetChild(i);
                if (i < boxCount)
                {
                    temp.GetComponent<Button>().interactable = true;
                    // Earlier rows are hidden, including the boxes the player did not pick.
                    if (i < beforBox)
                    {
                        temp.gameObject.SetActive(false);
                    }
                }
            }
            m_CanClick = true;
        }, 0.5f);
    }

    /// <summary>
    /// 根据下标获取当前格子数量
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private int GetBoxCountByLevel(int level)
    {
        // Sums rows 0 through level. Level 2 gives 5+4+3 = 12; a level past the last row gives 15.
        var num = 0;
        for (int i = 0; i < m_Floors.Length; i++)
        {
            if (i <= level)
            {
                num += m_Floors[i];
            }
            else
            {
                break;
            }
        }
        return num;
    }

    /// <summary>
    /// 当格子被点击的时候
    /// </summary>
    /// <param name="index"></param>
    private void OnBoxClick(int index)
    {
        if (!m_CanClick)
        {
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_puzzle_click);
        m_PlayerNowClickBoxCount++;
        var boxTemp = m_BoxList.GetChild(index).gameObject;
        boxTemp.GetComponent<Button>().interactable = false;
		// Fades the box out, then deactivates it once the 0.5 second fade ends.
		ColorAnimation.ColorTo(boxTemp, PlayerGlobalData.transparent, 0.5f);
        SingleObject<SchudleManger>.instance.Schudle(delegate
        {
            boxTemp.SetActive(false);
        }, 0.5f);

        //已经点击过
        if (m_PlayerNowClickBoxCount == 1)
        {
            m_Hand.gameObject.SetActive(false);
        }

        // A reward chosen by GetCoinCount that floors to 0 also counts as a miss here.
        var coin = GetCoinCount();
        //如果点击到了有金币的格子
        if (coin > 0)
        {
            //显示金币
            m_PlayerGetCoinCount += coin;
            m_WinText.text = m_PlayerGetCoinCount.ToString();
            CreateCoinCount(coin, boxTemp.transform.position);
        }

        else
        {
            // A miss ends the game; the total won so far is still paid out in the summary.
            ShowSummary();
            m_CanClick = false;
            return;
        }

        //如果到了最后一层楼层
        if (m_NowFloor == 4)
        {
            // A reward on the top row is the last pick, so the game ends with that reward
            // included.
            ShowSummary();
            return;
        }
        else if (m_NowFloor < 4)
        {
            // Only one box is picked per row. The others on this row fall below beforBox in the
            // next ReInitUI and are hidden.
            m_NowFloor += 1;
            m_CanClick = false;
            m_NoCoinTimes = 0;
            // The 1 second wait matches the label's scale-up in CreateCoinCount before the labels
            // are cleared.
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                ClearnTempCoin();
                ReInitUI();
            }, 1);
        }
    }

    /// <summary>
    /// 显示总结UI
    /// </summary>
    private void ShowSummary()
    {
        // Waits 1 second, opens the level-up window with the total, and 4 seconds later closes
        // this window.
        SingleObject<SchudleManger>.instance.Schudle(delegate
        {
            ClearnTempCoin();
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimePayerUpLevel, null, (GameObject obj) =>
            {
                var game = obj.GetComponent<PlayerLeveUpUICtrl>();
                game.ShowBoundGameWin(m_PlayerGetCoinCount);
            });
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                ColseUI();
            }, 4);
        }, 1);
    }

    /// <summary>
    /// 获取当前点击获得的金币数量
    /// </summary>
    /// <returns></returns>
    private int GetCoinCount()
    {
        var num = 0;
        var isGetCoin = false;
        // The bottom row always pays.
        if (m_NowFloor == 0)
        {
            isGetCoin = true;
        }
        //容错
        if (m_NowFloor > 0 && m_NowFloor < 4)
        {

            // Chance of a reward is (4 - floor) / (5 - floor): 3/4 on floor 1, 2/3 on floor 2 and
            // 1/2 on floor 3.
            if (Random.value < ((5 - m_NowFloor - 1) * 1f / (5 - m_NowFloor)))
            {
                isGetCoin = true;
            }
        }
        // The top gold box pays only 10% of the time.
        if (m_NowFloor == 4 && Random.value < 0.1f)
        {
            isGetCoin = true;
        }

        if (isGetCoin)
        {
            // The pair at index floor*2 is the min and max multiplier; floor 3 uses 2 to 5. The
            // multiplier is scaled by perBit and perBitTimes, then floored.
            num = Mathf.FloorToInt(Random.Range(m_FloorsCoinProbability[m_NowFloor * 2], m_FloorsCoinProbability[m_NowFloor * 2 + 1]) * PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes);
        }
        return num;
    }

    /// <summary>
    /// 展示手
    /// </summary>
    /// <param name="position"></param>
    private void ShowHand(Vector3 position)
    {
        m_Hand.gameObject.SetActive(true);
        m_Hand.position = position;
        // The hand hides itself after 10 seconds even with no click. The null check covers a
        // window that has already been destroyed, because a destroyed Unity object compares equal
        // to null.
        SingleObject<SchudleManger>.instance.Schudle(delegate
        {
            if (m_Hand != null)
            {
                m_Hand.gameObject.SetActive(false);
            }
        }, 10);
    }

    /// <summary>
    /// 创建金币
    /// </summary>
    /// <param name="count"></param>
    /// <param name="pos"></param>
    private void CreateCoinCount(int count, Vector3 pos)
    {
        var go = Instantiate(m_CoinCount.gameObject);
        go.SetActive(true);
        go.transform.SetParent(m_CoinTemp, false);
        go.transform.position = pos;
        go.GetComponent<Text>().text = count.ToString();
        // The label grows from zero to full size over 1 second.
        go.transform.localScale = Vector3.zero;
        iTween.LinerScaleTo(go, Vector3.one, 1);
    }

    /// <summary>
    /// 清空临时金币
    /// </summary>
    private void ClearnTempCoin()
    {
        // Children are gathered into a list first, then each one is destroyed.
        var list = new List<GameObject>();
        for (int i = 0; i < m_CoinTemp.childCount; i++)
        {
            list.Add(m_CoinTemp.GetChild(i).gameObject);
        }
        foreach (var item in list)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void ColseUI()
    {
		SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game);
		// Fades out over 1 second. After openUIUseTime, the slot machine is told the bonus is over
		// and the bonus window is closed.
		ColorAnimation.OnlyCanvasGroup(gameObject,0,1);
		SingleObject<SchudleManger> .instance.Schudle(delegate
		{
			SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			SingleObject<UIManager>.instance.Close(UIType.BounsGame, true);
		},PlayerGlobalData.openUIUseTime);
    }
}
