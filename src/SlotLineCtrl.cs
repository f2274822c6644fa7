/*
 * Drives one reel column of a slot machine. It hides a child named "Item" to use as a template. A
 * short delay after Start, it hands that template to a FixCountScorllPro2 scroller sized from this
 * RectTransform and wires three callbacks to it. The callbacks keep m_AllItems and each item's
 * posIndex in step, and they ask the public onCreateChildItem and onUpdateChildItem delegates
 * which SlotItemType to show. Most public methods need InitItems to have run and items to exist.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class SlotLineCtrl :MonoBehaviour
{
    public int itemCount = 4;//Item个数
    public int posIndex;
    private GameObject m_tempItem = null;//模板Item
    private FixCountScorllPro2 m_FixCountScorll;//滚动控件
    private Vector3 m_ScrollSpeed = new Vector3(1,1,1);//滚动速度（动画）
    private Vector3 m_StartPos = Vector3.zero;//滚动坐标
    private Vector2 m_Size = Vector2.zero;//UI区域大小
    private float m_childHeight = 0;//子物体高度
    /// <summary>
    /// Filled only by OnCreateChildItem, so it stays null until a child is created while
    /// onCreateChildItem is set.
    /// </summary>
    private List<SlotItemCtrl> m_AllItems;
    private Vector3 m_OffsetPos = new Vector3(0, 0, 0);

    public OnUpdateItem onCreateChildItem;//子物体创建接口
    public OnUpdateItem onUpdateChildItem;//子物体滚动接口

    private void Awake() {
        // Throws if there is no child named "Item"; the template is hidden so that only the
        // scroller's copies are visible.
        m_tempItem = transform.Find("Item").gameObject;
        m_tempItem.SetActive(false);
    }

    public List<SlotItemCtrl> allItems
    {
        get { return m_AllItems; }
    }

    public SlotItemCtrl GetSlotItemByPos(int pos)
    {
        // Linear search by posIndex; returns null before any item exists or when no item holds
        // that position.
        if (m_AllItems == null)
            return null ;
        for (int i = 0;i < m_AllItems.Count;i++)
        {
            if (m_AllItems[i].posIndex == pos)
                return m_AllItems[i];
        }
        return null;
    }

    private void InitItems()
    {
        // Reuses an existing scroller or adds one, then passes it the template and callbacks
        // before InitFixCountScorll is called.
        m_FixCountScorll = GetComponent<FixCountScorllPro2>();
        if (m_FixCountScorll == null)
            m_FixCountScorll = gameObject.AddComponent<FixCountScorllPro2>();

        m_FixCountScorll.childPrefab = m_tempItem;//模板
        m_FixCountScorll.onCreateChildItem = OnCreateChildItem;//创建
        m_FixCountScorll.onUpdateChildItemPosIndex = OnUpdateChildItemPosIdex;//滚动
        m_FixCountScorll.onUpdateChildItemDataIndex = OnUpdateChildItemDataIdex;//滚动排序
        var size = (transform as RectTransform).sizeDelta;//返回UI整个面板实际大小
        // Example: a 400-high panel with itemCount 4 gives 100-high children. The scroller's sizes
        // are then scaled by localToWroldRate.y.
        m_childHeight = size.y / itemCount;//计算子物件高度
        PriteSlotPlayerDataMannager.slotItemWidth = size.x * PriteSlotPlayerDataMannager.localToWroldRate.x;
        m_FixCountScorll.activeSize = size * PriteSlotPlayerDataMannager.localToWroldRate.y;
        m_FixCountScorll.childSize = new Vector2(size.x, m_childHeight) * PriteSlotPlayerDataMannager.localToWroldRate.y;
        m_FixCountScorll.InitFixCountScorll();

    }

    void Start()
    {
        // Layout is delayed 0.1 s through SchudleManger. Until it runs m_FixCountScorll is null,
        // so calling ScrollItem or StopScrollItem earlier would throw.
        SingleObject<SchudleManger>.instance.Schudle(() =>{
            m_StartPos = transform.position;
            m_Size = GetComponent<RectTransform>().sizeDelta;
            m_OffsetPos = new Vector3(0, m_Size.y * PriteSlotPlayerDataMannager.localToWroldRate.y + 0.1f, 0);
            InitItems();
        }, 0.1f);
 
    }

    private bool m_IsScroll = false;
    private float m_MoveDistance = 0;
    private float m_MoveTime = 0;
    private int m_MoveStep = 0;
    private int m_NowMoveStep = 0;//当前滚动了多少次
    private bool m_IsStopHalf = false;
    public bool stopHalf { get { return m_IsStopHalf; } set { m_IsStopHalf = value; } }

    //滚动
    public void ScrollItem(int step, float time,bool stopHalf = false)
    {
        if (stopHalf)
            m_FixCountScorll.MoveHalf(step, time,(obj) => { SpecilStop(); });
        else
         m_FixCountScorll.Move(step, time,( obj) => { SpecilStop() ;});
        // The step counters restart here, and OnUpdateChildItemDataIdex counts m_NowMoveStep up
        // during the move.
        m_MoveStep = step;
        m_NowMoveStep = 0;
        m_IsStopHalf = stopHalf;
    }

    private void SpecilStop()
    {
        //针对只滚动NearStep步数
        if (m_AllItems.Count > 2)
            return;
        var item_1 = GetSlotItemByPos(0);
        var item_2 = GetSlotItemByPos(1);
        if (m_IsStopHalf == false)
        {
            item_1.SetIconLocalpos(Vector3.zero);
            item_2.SetIconLocalpos(Vector3.zero);
        }
        else
        {
            item_1.SetIconLocalpos(new Vector3(0, -60, 0));
            item_2.SetIconLocalpos(new Vector3(0, 60, 0));
        }
    }

    //停止滚动
    public void StopScrollItem(bool isFocucePos = false)
    {
        m_FixCountScorll.StopMove(isFocucePos);
    }

    public int GetNowSusPlusStep()
    {
        // Steps still to go: for example, ScrollItem(10, ...) followed by four data-index updates
        // returns 6.
        return m_MoveStep - m_NowMoveStep;
    }

    public void PlayBackAnimation()
    {
        for (int i = 0; i < m_AllItems.Count; i++)
        {

            m_AllItems[i].iconAnimation.Play("IconBack");
        }
    }

    public void PlayStartSpinAnimation()
    {
        for (int i = 0; i < m_AllItems.Count; i++)
        {
            m_AllItems[i].iconAnimation.Play("StartSpin");
        }
    }

    public void StopWinAnimation()
    {
        for (int i = 0; i < m_AllItems.Count; i++)
        {
            AnimationExtent.Stop(m_AllItems[i].iconAnimation, "Win", true);
        }
    }

    public void MoveItem(int start, int target, float time)
    {
    }

    public void ReSetIconSize()
    {
        for (int i = 0; i < m_AllItems.Count; i++)
        {
            m_AllItems[i].iconObj.transform.localScale = Vector3.one;
        }
    }

    public void ReSetActive(bool isActive)
    {
        for (int i = 0; i < m_AllItems.Count; i++)
        {
            m_AllItems[i].iconObj.SetActive(isActive);
        }
    }


    private void OnCreateChildItem(int dataIndex, int posIdex, GameObject obj)
    {
        // With no creation delegate the child is neither named nor tracked, so m_AllItems can stay
        // null.
        if (onCreateChildItem == null)
            return;
        obj.name = "item" + posIdex;
        SlotItemType type = onCreateChildItem(this, posIdex);
        SlotItemCtrl ctrl = obj.GetComponent<SlotItemCtrl>();
        if (ctrl == null)
            ctrl = obj.AddComponent<SlotItemCtrl>();
        if (m_AllItems == null)
            m_AllItems = new List<SlotItemCtrl>();
        // The delegate picks the type for this position, and the item is then listed with its
        // posIndex so that lookups by position find it.
        ctrl.ChangeType((SlotItemType)type, true);
        ctrl.posIndex = posIdex;
        m_AllItems.Add(ctrl);
    }

    private void OnUpdateChildItemPosIdex(int posIdex, GameObject obj)
    {
        // Matches by GameObject reference, because the scroller reports objects rather than list
        // indices.
        for (int i = 0; i < m_AllItems.Count; i++)
        {
            if (m_AllItems[i].gameObject == obj)
                m_AllItems[i].posIndex = posIdex;
        }

    }

    private void OnUpdateChildItemDataIdex(int dataindex, GameObject obj)
    {
        // Counted before the delegate check, so the remaining-step count still advances when
        // onUpdateChildItem is null. In that case the loop returns at the first match.
        m_NowMoveStep++;
        for (int i = 0; i < m_AllItems.Count; i++)
        {
            if (m_AllItems[i].gameObject == obj)
            {
                if (onUpdateChildItem == null)
                    return;
                SlotItemType type = onUpdateChildItem(this, m_AllItems[i].posIndex);
                m_AllItems[i].ChangeType((SlotItemType)type, true);
            }
        }
    }

    private SlotItemCtrl GetSlotItemCtrlByPosIndex(int posIndex)
    {
        for (int i = 0;i < m_AllItems.Count;i++)
        {
            if (m_AllItems[i].posIndex == posIndex)
                return m_AllItems[i];
        }
        return null;
    }

    public int ReFildLine(float perTime)
    {
        int rewardIconCount = 0;
        // Only positions 0 to 2 are checked, whatever itemCount is. Each reward item is removed
        // from the container, one refill follows, and the number removed is returned.
        for (int i = 0; i < 3; i++)
        {
            var slotItem = GetSlotItemCtrlByPosIndex(i);
            if (slotItem.isRewardItem)
            {
                rewardIconCount++;
                m_FixCountScorll.RemoveCantanerChild(i);
            }
        }
        m_FixCountScorll.ReFillCantaner(perTime);
        return rewardIconCount;
    }

    public void DownScrollLine(float time)
    {
        // The line moves down over half the time, but the follow-up runs after the full time. With
        // time 1 it moves down by 0.5 s, waits, and rises back by 1.5 s.
        iTween.LinerMoveTo(gameObject, m_StartPos - m_OffsetPos, time / 2.0f);
        SingleObject<SchudleManger>.instance.Schudle(
            () =>
            {
                //隐藏最低物品
                var item = GetSlotItemCtrlByPosIndex(m_AllItems.Count - 1);
                item.iconObj.SetActive(false);
                //刷新物品类型
                UpdateItem();
                // Jumps one offset above the start so the column appears to come in from the top.
                transform.position = m_StartPos + m_OffsetPos;
                iTween.LinerMoveTo(gameObject, m_StartPos, time / 2.0f);
            },
            time);
    }

    private void UpdateItem()
    {
        // Refreshes positions 2, 1 and 0 in that order, and stops at once if onUpdateChildItem is
        // null.
        for (int i = 0; i < 3; i++)
        {
            if (onUpdateChildItem == null)
                return;
            var item = GetSlotItemCtrlByPosIndex(2 - i);
            SlotItemType type = onUpdateChildItem(this, item.posIndex);
            item.ChangeType((SlotItemType)type, true);
        }
    }
}
