/*
 * Drives one bingo card: builds a 5x5 grid of numbers, handles taps and automatic selections,
 * scatters items on free cells, and counts completed lines. Taps go through OnClickGrid, which
 * asks onSelectNumber whether the number may be marked. The automatic paths AutoSelectNode,
 * AutoDeleaySelect, AutoSelectBallByNumber and UseHuoJian mark cells directly. Each marking path
 * ends in CheckBingoAndDoThing, which compares the current line total with m_BingoCount and plays
 * effects only when it rises. m_BingoCount and m_UseBingoToolCount are shared by all these paths.
 * InitGame runs 0.1 s after Start, so m_PanelNumber is empty until then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace BingoTime
{
    public class BingoTimeGamePanelCtrl : MonoBehaviour
    {
        /// <summary>
        /// Panels 1 and 2 play fly-in animations for the center cell and scattered items; higher
        /// ids place them without animation. It is also matched against the current page in
        /// ShowBingoEffect.
        /// </summary>
        public int PanalId = 1;
        /// <summary>
        /// Cleared for 2 s after a bingo effect locks touch; OnClickGrid ignores taps while it is
        /// false.
        /// </summary>
        bool m_PanelCanOpretion = true;

        RectTransform m_GirdRect;
        BingoTimeGird m_Gird;
        public OnSelecdNumber onSelectNumber;              /*点击宫格后调用的方法，返回值决定是否允许点击*/

        Transform m_BingoTipsParent;
        /// <summary>
        /// Holds the last total that triggered effects; that total counts Bingo tool uses as well
        /// as completed shapes.
        /// </summary>
        int m_BingoCount;					/*共连线次数*/
        int m_UseBingoToolCount;            /*使用连线道具次数*/
        int m_GirdHiroCount = 5;			/*宫格横排数量*/
        int m_GirdVertCount = 5;			/*宫格竖排数量*/
        /// <summary>
        /// 25 numbers in generation order; a cell's index is h*5+v, see GetNumber.
        /// </summary>
        List<int> m_PanelNumber = new List<int>();			/*宫格所有数字*/
        List<int> m_PanelDontUseNumbers = new List<int>();		/*宫格还没有点中的数字*/
        /// <summary>
        /// Loaded from the grid on first use by GetBingShapeByState or CheckNodeIsBingoKey, then
        /// reused.
        /// </summary>
        List<List<BingoGirdNode>> m_BingoShape;              /*五个玉器的连线形状*/


        /// <summary>
        /// 宫格所有数字
        /// </summary>
        public List<int> panelNumber { get { return m_PanelNumber; } }
        /// <summary>
        ///  宫格还没有点中的数字
        /// </summary>
        public List<int> panelDontUseNumbers { get { return m_PanelDontUseNumbers; } }
        /// <summary>
        /// 返回宫格
        /// </summary>
        /// <returns></returns>
		public BingoTimeGird gird{ get{ return m_Gird; } }

        /// <summary>
        /// 返回共连线次数
        /// </summary>
        /// <returns></returns>
        public int bingoCount { get{ return m_BingoCount; } }
        /// <summary>
        /// 返回使用连线道具次数
        /// </summary>
        /// <returns></returns>
        public int useBingoToolsCount { get { return m_UseBingoToolCount; } }

        /// <summary>
        /// 五个玉器的连线形状
        /// </summary>
        public List<List<BingoGirdNode>> bingoShape { get { return m_BingoShape; } }


        
        void Awake()
        {
            // Reuses a BingoTimeGird already on the Grid object or adds one, then routes its taps
            // to OnClickGrid.
            m_GirdRect = transform.Find("Grid").GetComponent<RectTransform>();
            m_Gird = m_GirdRect.gameObject.GetComponent<BingoTimeGird>();
            if (m_Gird == null)
            {
                m_Gird = m_GirdRect.gameObject.AddComponent<BingoTimeGird>();
            }
            m_Gird.onClickBingTimeGird = OnClickGrid;
            m_Gird.mPanelCtrl = this;
            m_BingoTipsParent = transform.Find("Buttons");
            
        }

        void Start()
        {
            ShowBingoTip(0);
            SingleObject<SchudleManger>.instance.Schudle(InitGame, 0.1f);
        }

        void InitGame()
        {
            m_Gird.InitGird(m_GirdHiroCount + 1, m_GirdVertCount + 1);
            // Numbers must exist before InitGridNumber hands them to the grid.
            CreateUseNumbers();
            m_Gird.InitGridNumber(m_PanelNumber);
        }

        /// <summary>
        /// 游戏开始自动操作
        /// </summary>
        public void GameStartAutoOpreation()
        {
            OprationCenter();
            CreateSmallTools();
        }

        /// <summary>
        /// Marks the free center cell (2,2) and removes its number from the unused list. Panels 1
        /// and 2 animate it in from moveSelecdStartPos; other panels select it at once.
        /// </summary>
        void OprationCenter()
        {
            BingoGirdNode node = m_Gird.GetNode(2, 2);
            RemoveDontUseNumber(GetNumber(2, 2));
            if (PanalId <= 2)
            {
                node.SetNodeSelectd(false, true, true);
                node.ShowSelectMoveAnimation(BingoToolUiCtrl.instance.moveSelecdStartPos.position, PlayerDataMannager.gameStartFlyObjUseTime);
            }
            else
            {
                node.SetNodeSelectd(true, true, true);
            }
        }


        /// <summary>
        /// 点击宫格
        /// </summary>
        /// <param name="panelCtrl"></param>
        /// <param name="hori"></param>
        /// <param name="vert"></param>
        void OnClickGrid(BingoTimeGamePanelCtrl panelCtrl, int hori, int vert)
        {
           
            // Taps count only while the game is in PlayIng and the panel is not locked by a bingo
            // effect. With no onSelectNumber handler, a tap does nothing.
            if (PlayerDataMannager.gameState != GameState.PlayIng)
            {
                return;
            }

            if (!m_PanelCanOpretion)
            {
                return;
            }
            int number = GetNumber(hori, vert);
            if (onSelectNumber != null)
            {
                if (onSelectNumber(number)) /*点击后是允许，则更改当前宫格状态*/
                {
                    // Accepted tap: mark the cell, drop its number from the unused list and show a
                    // 50-coin effect. The line check gets this node so that a Bingo item on it
                    // counts.
                    BingoGirdNode temp = m_Gird.GetNode(hori, vert);
                    temp.PlaySoundByType();
                    m_Gird.SetGridSelecd(hori, vert);
                    RemoveDontUseNumber(number);
                    BingoToolUiCtrl.instance.ShowBunsAddCoinEffect(50);
                    CheckBingoAndDoThing(m_Gird, temp);
                }
                else
                {
                    // Refused tap: the cell's Text child shakes 10 degrees about z for 0.5 s.
                    BingoGirdNode nodeShake = m_Gird.GetNode(hori, vert);
                    iTween.ShakeRotation(nodeShake.girdItem.Find("Text").gameObject, new Vector3(0, 0, 10), 0.5f);
                }
            }
        }

        /// <summary>
        /// 宫格坐标转化宫格数字
        /// </summary>
        /// <param name="h"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        int GetNumber(int h, int v)
        {
            // Index h*5+v, so h selects the group of five numbers CreateUseNumbers made from one
            // range. Example: (2,2) gives index 12, the third number of the group starting at 31.
            if (m_PanelNumber == null)
            {
                return -1;
            }
            return m_PanelNumber[h * m_GirdHiroCount + v];
        }

        /// <summary>
        /// 生成宫格上数字
        /// </summary>
        void CreateUseNumbers()
        {
            // Five groups of five numbers, one per range starting at i*15+1. The calls pass bounds
            // 1 and 16, 16 and 31, up to 61 and 76. Each number goes to both the full list and the
            // unused list.
            for (int i = 0; i < 5; i++)
            {
                List<int> numbers = PlayerDataMannager.CreateNumbersForRange(i * 15 + 1, (i + 1) * 15 + 1, 5,true);
                for (int j = 0; j < numbers.Count; j ++)
                {
                    m_PanelNumber.Add(numbers[j]);
                    m_PanelDontUseNumbers.Add(numbers[j]);
                }
            }
        }

        /// <summary>
        /// 减去还没使用的宫格数据
        /// </summary>
        void RemoveDontUseNumber(int number)
        {
            // Removes only the first match; a number that is not in the list is ignored.
            m_PanelDontUseNumbers.Remove(number);
        }


        /// <summary>
        /// 散落的小道具
        /// </summary>
        public void CreateSmallTools()
        {
            List<int> points = new List<int>();
            // Yields 1 or 2: Random.value*10 rounded up is 0 to 10, and its parity plus 1 picks
            // the count. E.g. 0.34 gives 4, so 1 coin; 0.41 gives 5, so 2 coins.
            int ferWaveCount = Mathf.CeilToInt(Random.value * 10) % 2 + 1;
            for (int i = 0; i < ferWaveCount; i ++)
            {
                RealCreateSmallTools(ItemType.Coin, PanalId <= 2);
            }
            int xpCount = Mathf.CeilToInt(Random.value * 10) % 2 + 1;
            for (int i = 0; i < xpCount; i ++)
            {
                RealCreateSmallTools(ItemType.Xp, PanalId <= 2);
            }
        }


        /// <summary>
        /// 生成单个小道具
        /// </summary>
        public void RealCreateSmallTools(ItemType type, bool isShowAnimation = true)
        {
            // Picks a random cell with no item and no selection; when none is left, this item is
            // skipped.
            BingoGirdNode node = GetUnSelecAndUNUseGridNode();
            if (node == null)
            {
                return;
            }
            GameObject temp = node.SetNodeItemType(type);
            if (isShowAnimation)
            {
                Color nowColor = Color.white;
                // Animated: the icon starts one row height (grid height / 5) above the cell in
                // white, then flies into place and fades to ToolsOnGirdColor over
                // gameStartFlyObjUseTime.
                temp.transform.localPosition = new Vector3(0, m_GirdRect.sizeDelta.y / m_GirdHiroCount, 0);
                temp.GetComponent<Image>().color = nowColor;
                iTween.LinerMoveTo(temp, node.girdItem.position, PlayerDataMannager.gameStartFlyObjUseTime);
                ColorAnimation.ColorTo(temp, PlayerDataMannager.ToolsOnGirdColor, PlayerDataMannager.gameStartFlyObjUseTime);
            }
            else
            {
                temp.transform.localPosition = Vector3.zero;
                temp.GetComponent<Image>().color = PlayerDataMannager.ToolsOnGirdColor;
            }
        }


        /// <summary>
        /// Places an item icon on a cell, picking a random free one when node is null. It returns
        /// false only when no cell is free. AutoSelect1 without animation places nothing and just
        /// returns true.
        /// </summary>
        public bool UseTools(ItemType type, BingoGirdNode node = null,bool isShowAnimation = true)
        {
            if (node == null)
            {
                node = GetUnSelecAndUNUseGridNode();
            }
            if (node == null)
            {
                return false;
            }
            if (type == ItemType.AutoSelect1 && !isShowAnimation)
            {
                return true;
            }
            bool isAdd = false;
            // The node's number is added to BingoGameUiCtrl.cantUseNumbers while the icon is in
            // flight. It is removed afterwards only if this call added it, so an entry added
            // elsewhere stays.
            if (BingoGameUiCtrl.instance.cantUseNumbers.IndexOf(node.number) == -1)
            {
                BingoGameUiCtrl.instance.cantUseNumbers.Add(node.number);
                isAdd = true;
            }
            GameObject tempObj = node.SetNodeItemType(type);
            if (isShowAnimation)
            {
                // The icon is parented to the game UI's parent and starts at the power icon, so it
                // can fly across panels before landing on the cell.
                tempObj.transform.SetParent(BingoGameUiCtrl.instance.transform.parent, false);
                tempObj.transform.position = BingoToolUiCtrl.instance.powerIcon.position;
                iTween.LinerMoveTo(tempObj, node.girdItem.position, PlayerDataMannager.gameStartFlyObjUseTime);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    // After the flight the icon moves under the cell as first sibling and takes
                    // the on-grid color. AutoSelect1 icons are destroyed 0.2 s after landing.
                    tempObj.transform.SetParent(node.girdItem, false);
                    tempObj.transform.SetAsFirstSibling();
                    tempObj.GetComponent<Image>().color = PlayerDataMannager.ToolsOnGirdColor;
                    if (type == ItemType.AutoSelect1)
                    {
                        SingleObject<SchudleManger>.instance.Schudle(() =>
                        {
                            if (tempObj != null)
                            {
                                Destroy(tempObj);
                            }
                        }, 0.2f);
                    }
                    if (isAdd)
                    {
                        BingoGameUiCtrl.instance.cantUseNumbers.Remove(node.number);
                    }
                }, PlayerDataMannager.gameStartFlyObjUseTime);
            }
            else
            {
                tempObj.GetComponent<Image>().color = PlayerDataMannager.ToolsOnGirdColor;
                if (isAdd)
                {
                    BingoGameUiCtrl.instance.cantUseNumbers.Remove(node.number);
                }
            }
            return true;
        }

        /// <summary>
        /// 得到未选中且无道具的宫格
        /// </summary>
        /// <returns></returns>
        public BingoGirdNode GetUnSelecAndUNUseGridNode()
        {
            // Free means both itemType and itemState are None; Random.Range with an int upper
            // bound excludes Count, so the index stays valid.
            List<BingoGirdNode> emptyNodes = new List<BingoGirdNode>();
            for (int i = 0; i < m_Gird.allNewGirdNodes.Count; i++)
            {
                if (m_Gird.allNewGirdNodes[i].itemType == ItemType.None && m_Gird.allNewGirdNodes[i].itemState == ItemState.None)
                {
                    emptyNodes.Add(m_Gird.allNewGirdNodes[i]);
                }
            }
            if (emptyNodes.Count < 1)
            {
                return null;
            }
            return emptyNodes[Random.Range(0, emptyNodes.Count)];
        }


        /// <summary>
        /// 检查是否有连线出现
        /// </summary>
        void CheckBingoAndDoThing(BingoTimeGird gird, BingoGirdNode nowSelectNode = null)
        {
            // A shape counts as complete when none of its nodes has state None. The total is
            // complete shapes plus Bingo tool uses, and only a rise over m_BingoCount triggers
            // effects. Example: two complete lines and one tool use give 3; with m_BingoCount at 2
            // it becomes 3, and the big animation is allowed because the old value was below 4.
            List<List<BingoGirdNode>> bingoShappe = GetBingShapeByState(ItemState.Selected);
            int bingoCount = bingoShappe.Count;
            bool needShowBigAnimation = false;
            // Decided from the previous total, before m_BingoCount is updated.
            if (m_BingoCount < 4)
            {
                needShowBigAnimation = true;
            }
            // Only the tap path passes a node; selecting a Bingo item cell adds one tool use here.
            if (nowSelectNode != null && nowSelectNode.itemType == ItemType.Bingo)
            {
                m_UseBingoToolCount++;
            }
            bingoCount += m_UseBingoToolCount;
            if (bingoCount == 0)
            {
                return;
            }
            if (m_BingoCount >= bingoCount)
            {
                return;
            }
            m_BingoCount = bingoCount;

            ShowBingoEffect(bingoCount, needShowBigAnimation);
            // Game over uses completed shapes alone: 13 or more ends the game as a win and sets
            // UserIsGetBigJiangDiao.
            if(bingoCount - m_UseBingoToolCount >= 13)
            {
                PlayerDataMannager.gameState = GameState.GameOver;
                BingoGameUiCtrl.instance.DoGameOver(true);
                PlayerDataMannager.UserIsGetBigJiangDiao = true;
            }

            // Every node of each complete shape, including shapes completed earlier, gets the
            // BingoEffect item.
            foreach (List<BingoGirdNode> shap in bingoShappe)
            {
                foreach (BingoGirdNode node in shap)
                {
                    node.SetNodeItemType(ItemType.BingoEffect);
                }
            }
        }


        /// <summary>
        /// 显示连线提示动画
        /// </summary>
        /// <param name="bingoCount"></param>
        /// <param name="needShowBigEffect"></param>
        void ShowBingoEffect(int bingoCount, bool needShowBigEffect)
        {
            // Totals of 1 to 4 use their own value for tip, effect and sound. Above 4, a jump from
            // an old total below 4 shows tip 4, passes 5 to the tool UI and plays bingo+4.
            // Otherwise only bingo+1 plays, the tip stays, and no tool UI effect or touch lock
            // follows. Example: going from 4 to 5 plays bingo+1 only.
            int effecType = bingoCount;
            int spriteShowType = bingoCount;
            int soundType = bingoCount;
            bool needStopTouch = false;
            if (bingoCount > 4)
            {
                effecType = 1;            /*5条以上连线使用第一张图*/
            }
            if (bingoCount > 4 && needShowBigEffect)
            {
                soundType = 5;
                effecType = 4;
                spriteShowType = 4;      /*5条以上连线显示一条连线提示图*/
            }
            if (spriteShowType <= 4)
            {
                ShowBingoTip(spriteShowType);
            }

            // The tool UI effect and the 2 s touch lock happen only when this panel is the current
            // page.
            if (BingoGameUiCtrl.instance.isCurentPage(PanalId))
            {
                if (needShowBigEffect)
                {
                    if (bingoCount > 4)
                    {
                        BingoToolUiCtrl.instance.ShowBingoEffect(transform.position, soundType);
                        needStopTouch = true;
                    }
                }
                if (bingoCount <= 4)
                {
                    BingoToolUiCtrl.instance.ShowBingoEffect(transform.position, soundType);
                    needStopTouch = true;
                }
            }
            if (needStopTouch)
            {
                m_PanelCanOpretion = false;
                SingleObject<SchudleManger>.instance.Schudle(() => {
                    m_PanelCanOpretion = true;
                }, 2f);
            }
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bingo + effecType);
        }


        /// <summary>
        /// 根据状态返回连线形状
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        List<List<BingoGirdNode>> GetBingShapeByState(ItemState state)
        {
            if (m_BingoShape == null)
            {
                m_BingoShape = gird.GetBingoShape();
            }
            // Builds fresh lists from the cached shapes: complete shapes for Selected, incomplete
            // ones for None. A state equal to neither returns an empty list, since every copy is
            // cleared.
            List<List<BingoGirdNode>> newshape = new List<List<BingoGirdNode>>();
            foreach (List<BingoGirdNode> shap in m_BingoShape)
            {
                List<BingoGirdNode> temp = new List<BingoGirdNode>();
                bool needAdd = true;
                foreach (BingoGirdNode node in shap)
                {
                    temp.Add(node);
                    if (node.itemState == ItemState.None)
                    {
                        needAdd = false;
                    }
                }
                if (needAdd)
                {
                    if (state == ItemState.Selected)
                    {
                        newshape.Add(temp);
                    }
                    else
                    {
                        temp.Clear();
                    }
                }
                else
                {
                    if (state == ItemState.None)
                    {
                        newshape.Add(temp);
                    }
                    else
                    {
                        temp.Clear();
                    }
                }
            }
            return newshape;
        }



        /// <summary>
        /// 显示连线提示
        /// </summary>
        /// <param name="index"></param>
        void ShowBingoTip(int index)
        {
            // An index at or past the child count leaves all tips as they are; otherwise only that
            // child stays active.
            if (index >= m_BingoTipsParent.childCount)
            {
                return;
            }
            for (int i = 0; i < m_BingoTipsParent.childCount; i++)
            {
                m_BingoTipsParent.GetChild(i).gameObject.SetActive(i == index);
            }
        }


        /// <summary>
        /// 重建宫格，自动连线调用
        /// </summary>
        public void ReBuildGrid()
        {
            m_Gird.ReInitGird();
        }


        /// <summary>
        /// 检查
        /// </summary>
        public void CheckBingoAndDothing()
        {
            // Passes no node, so no Bingo tool use is counted by this check.
            CheckBingoAndDoThing(m_Gird);
        }

        /// <summary>
        /// 使用指定数字
        /// </summary>
        public void AutoSelectBallByNumber(int number)
        {
            // Only cells with this number that are not Selected are taken; other non-None states
            // still qualify. The tool charge updates once per cell, and the 50-coin effect plays
            // once.
            List<BingoGirdNode> nodes = GetNodesByNumber(number);
            if(nodes.Count < 1)
            {
                return;
            }
            for(int i = 0; i < nodes.Count; i ++)
            {
                AutoSelectNode(nodes[i]);
                BingoGameUiCtrl.instance.UpDateToolsCharge();
            }
            BingoToolUiCtrl.instance.ShowBunsAddCoinEffect(50);
        }

        /// <summary>
        /// 自动选中
        /// </summary>
        public void AutoSelectNode(BingoGirdNode node = null,bool isShowAnimation = true)
        {
            // With no node, a random cell in state None is used; if none remains, nothing happens.
            if (node == null)
            {
                node = GetUnSelectGridNode();
            }
            if (node == null)
            {
                return;
            }
            node.SetNodeSelectd(true, true, isShowAnimation);
            // A Bingo item raises both counters before the check below. That check then shows an
            // effect only if a newly completed shape lifts the total further.
            if (node.itemType == ItemType.Bingo)
            {
                node.SetNodeItemType(ItemType.BingoEffect);
                m_BingoCount++;
                m_UseBingoToolCount++;
            }
            RemoveDontUseNumber(node.number);
            CheckBingoAndDoThing(m_Gird);
        }

        public void AutoDeleaySelect(float deleay, BingoGirdNode node = null, bool isShowAnimation = true)
        {
            // Everything runs after deleay seconds, so the node is chosen then, not at call time.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (node == null)
                {
                    List<BingoGirdNode> unSelecNodes = GetAllUnSelectGridNodes();
                    if (unSelecNodes.Count < 1)
                    {
                        return;
                    }
                    // With fewer than 5 free cells, any cell is picked at random. Otherwise the
                    // list is shuffled and the first cell that is not a line's last missing cell
                    // is taken; if every cell is one, a random cell is used.
                    if (unSelecNodes.Count < 5)
                    {
                        node = unSelecNodes[Random.Range(0, unSelecNodes.Count)];
                    }
                    else
                    {
                        CommonTools.RandomConfuseList<BingoGirdNode>(unSelecNodes);
                        for (int i = 0; i < unSelecNodes.Count; i++)
                        {
                            if (CheckNodeIsBingoKey(unSelecNodes[i]))
                            {
                                continue;
                            }
                            node = unSelecNodes[i];
                            break;
                        }
                        if (node == null)
                        {
                            node = unSelecNodes[Random.Range(0, unSelecNodes.Count)];
                        }
                    }

                }
                if (node == null)
                {
                    return;
                }
                // The cell is first set with all flags false, then the AutoSelect1 icon is placed.
                // The real selection follows after the flight time, or at once without animation.
                node.SetNodeSelectd(false, false, false);
                UseTools(ItemType.AutoSelect1, node, isShowAnimation);
                if (isShowAnimation)
                {
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                         AutoSelectNode(node, isShowAnimation);
                    }, PlayerDataMannager.gameStartFlyObjUseTime);
                 
                }
                else
                {
                    AutoSelectNode(node, isShowAnimation);
                }
            }, deleay);
        }


        /// <summary>
        /// True when the node lies in a shape with fewer than two cells in state None. For an
        /// unselected node, that means it is the last one missing, so selecting it completes the
        /// shape. Null gives false.
        /// </summary>
        public bool CheckNodeIsBingoKey(BingoGirdNode node)
        {
            if(node == null)
            {
                return false;
            }
            if(m_BingoShape == null)
            {
                m_BingoShape = gird.GetBingoShape();
            }
            foreach (List<BingoGirdNode> shap in m_BingoShape)
            {
                if(shap.IndexOf(node)!= -1)
                {
                    int count = 0;
                    foreach(BingoGirdNode n in shap)
                    {
                        if(n.itemState == ItemState.None)
                        {
                            count++; 
                        }
                    }
                    if(count < 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 返回一个未选中的宫格
        /// </summary>
        /// <returns></returns>
        public BingoGirdNode GetUnSelectGridNode()
        {
            List<BingoGirdNode> allUnSelecteds = GetAllUnSelectGridNodes();
            if (allUnSelecteds.Count < 1)
            {
                return null;
            }
            return allUnSelecteds[Random.Range(0, allUnSelecteds.Count)];
        }

        public List<BingoGirdNode> GetAllUnSelectGridNodes()
        {
            List<BingoGirdNode> allUnSelecteds = new List<BingoGirdNode>();
            // Only itemState is checked, so cells holding items still count as unselected.
            for (int i = 0; i < m_Gird.allNewGirdNodes.Count; i++)
            {
                if (m_Gird.allNewGirdNodes[i].itemState == ItemState.None)
                {
                    allUnSelecteds.Add(m_Gird.allNewGirdNodes[i]);
                }
            }
            return allUnSelecteds;
        }


        /// <summary>
        /// 返回指定类型节点
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<BingoGirdNode> GetNodesByType(ItemType type)
        {
            List<BingoGirdNode> allNodes = new List<BingoGirdNode>();
            for(int i = 0; i < m_Gird.allNewGirdNodes.Count; i ++)
            {
                if(m_Gird.allNewGirdNodes[i].itemType == type)
                {
                    allNodes.Add(m_Gird.allNewGirdNodes[i]);
                }
            }
            return allNodes;
        }

        /// <summary>
        /// 返回指定数字的节点，默认不包含选中的节点
        /// </summary>
        /// <returns></returns>
        public List<BingoGirdNode> GetNodesByNumber(int number,bool inclueSeleced = false)
        {
            List<BingoGirdNode> allNodes = new List<BingoGirdNode>();
            for (int i = 0; i < m_Gird.allNewGirdNodes.Count; i++)
            {
                if (m_Gird.allNewGirdNodes[i].number == number)
                {
                    // Excludes only Selected cells by default; pass true to include them.
                    if(!inclueSeleced && m_Gird.allNewGirdNodes[i].itemState == ItemState.Selected)
                    {
                        continue;
                    }
                    allNodes.Add(m_Gird.allNewGirdNodes[i]);
                }
            }
            return allNodes;
        }

        /// <summary>
        /// Picks one shape to complete. Each None-state cell's useTimesForBingoShape rises once per
        /// returned shape that contains it. The shape with the smallest sum below 30 wins, the
        /// earliest one on ties. Example: five cells each counted twice sum to 10.
        /// </summary>
        public void UseHuoJian(bool isShowAnimation = true)
        {
            List<List<BingoGirdNode>> allBingoShape = GetBingShapeByState(ItemState.UnSelected);
            if (allBingoShape.Count < 1)
            {
                return;
            }
            foreach (List<BingoGirdNode> list in allBingoShape)
            {
                foreach (BingoGirdNode node in list)
                {
                    if(node.itemState == ItemState.None)
                    {
                        // These counters live on the nodes and are not reset here, so they grow
                        // across calls.
                        node.useTimesForBingoShape++;
                    }
                }
            }
            List<BingoGirdNode> bestShap = null;
            int lastTimes = 30;
            foreach(List<BingoGirdNode> list in allBingoShape)
            {
                int sum = 0;
                foreach (BingoGirdNode node in list)
                {
                    sum += node.useTimesForBingoShape;
                }
                if (sum < lastTimes)
                {
                    lastTimes = sum;
                    bestShap = list;
                }
            }
            if (isShowAnimation)
            {
                // The animated path counts Bingo items up front. It flies the rocket from the
                // panel's bottom edge to y 620, scaled by localToWroldRate, over 3 s, and checks
                // lines after 3 s.
                foreach (BingoGirdNode node in bestShap)
                {
                    if (node.itemType == ItemType.Bingo)
                    {
                        m_UseBingoToolCount++;
                        m_BingoCount++;
                    }
                }
                Vector3 huojianStart = new Vector3(transform.position.x, transform.position.y - ((RectTransform)transform).sizeDelta.y * 0.5f * PlayerDataMannager.localToWroldRate.y, transform.position.z);
                Vector3 huojianEnd = new Vector3(transform.position.x, 620 * PlayerDataMannager.localToWroldRate.y, transform.position.z);
                BingoTimeReadingUICtrl.instance.ShowHuoJianAnimation(huojianStart, huojianEnd, 3f, bestShap);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    CheckBingoAndDothing();
                }, 3);
            }
            else
            {
                // Without animation, every cell of the chosen shape is selected at once and the
                // check runs immediately.
                foreach (BingoGirdNode node in bestShap)
                {
                    node.SetNodeSelectd(true, true, true);
                    if (node.itemType == ItemType.Bingo)
                    {
                        m_UseBingoToolCount++;
                        m_BingoCount++;
                    }
                }
                CheckBingoAndDothing();
            }
        }
    }
}
