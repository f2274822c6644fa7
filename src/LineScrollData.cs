/// 每条线的动画信息
public class LineScrollData
{
    // 是哪一条线
    public SlotLineCtrl line;
    // 每移动一次要走多少个元素
    public int perMoveStep;
    // 已经移动了多少次
    public int nowMoveStep;
    // 每条线停止时需要显示的 type 数组
    public SlotItemType[] lineFinishShow;
    // 每条线停止时需要显示的 奖励类型
    public int[] rewardMarks;
    /// <summary>
    /// Both arrays get iconCount slots, one per icon shown when the line stops; with iconCount 0
    /// the reset loops below do nothing.
    /// </summary>
    public LineScrollData(SlotLineCtrl line , int perMoveStep , int iconCount)
    {
        this.line = line;
        this.perMoveStep = perMoveStep;
        this.lineFinishShow = new SlotItemType[iconCount];
        this.rewardMarks = new int[iconCount];
    }
    // 重设 停止时的Type类型显示
    public void RestLineFinishow(SlotItemType type)
    {
        // The arrays are public fields, so they can be replaced with null after construction; the
        // reset then does nothing.
        if (lineFinishShow == null)
        {
            return;
        }
        // Every slot gets the same value; for example, iconCount 3 and type X give [X, X, X].
        for (int i = 0; i < lineFinishShow.Length; i++)
        {
            lineFinishShow[i] = type;
        }
    }
    // 重设 停止时的Type奖励类型面板显示
    public void RestRewardMarks(int mark)
    {
        if (rewardMarks == null)
        {
            return;
        }
        for (int i = 0; i < rewardMarks.Length; i++)
        {
            rewardMarks[i] = mark;
        }
    }
    // 混合每条线停止时的Type类型显示
    public void MixLineShow()
    {
        if (lineFinishShow == null) return;
        // Reorders the stop symbols in place, so a line filled by RestLineFinishow stays the same
        // until slots hold different types.
        CommonTools.RandomConfuseList(lineFinishShow, 0);
    }
}
