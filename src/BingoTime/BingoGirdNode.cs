/*
 * Represents one bingo cell: it binds a cell prefab instance that holds a number label and a
 * selection overlay, and turns a selection into score counter changes, delayed fly and sound
 * effects, and optional attached item objects. SetNodeSelectd is the entry point. It marks the
 * cell Selected, applies the reward for the item type to the shared player counters at once, shows
 * the overlay, then schedules the matching animations half a second later. InitItem must run
 * before SetNumber or any selection call, because those use the label and overlay children it
 * looks up. SetNodeItemType changes the item type and can spawn a child object that later
 * selection steps find by name and hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

namespace BingoTime
{
    /// <summary>
    /// bingo游戏中的网格item
    /// </summary>
    public class BingoGirdNode : GirdNode
    {
        /// <summary>
        /// Cell prefab instance this node drives; set by InitItem, used as the start point of fly
        /// effects and as the parent of objects spawned by SetNodeItemType.
        /// </summary>
        public Transform girdItem;
        /// <summary>
        /// Stays -1 until SetNumber assigns the cell's bingo number.
        /// </summary>
        public int number = -1;

        /// <summary>
        /// Decides which reward, sound, fly effect and child object a selection produces.
        /// </summary>
        public ItemType itemType;
        /// <summary>
        /// Compared against ItemState.Selected to skip repeat selections; BingoTimeGird only
        /// forwards clicks on cells in ItemState.UnSelected.
        /// </summary>
        public ItemState itemState;

        public int useTimesForBingoShape;

        /// <summary>
        /// Child objects found by InitItem: the number label and the overlay that marks a selected
        /// cell, normally shown one at a time.
        /// </summary>
        GameObject text;
        GameObject seleced;

        private float ShowShakeAnimationTime = 1f;

        public BingoGirdNode() { }

        /// <summary>
        /// Grid coordinates are stored as bytes, so values outside 0–255 wrap in the cast.
        /// </summary>
        public BingoGirdNode(int h, int v, Vector3 p)
        {
            this.hori = (byte)h;
            this.vert = (byte)v;
            this.pos = p;
        }


        public void InitItem(Transform girdItem)
        {
            // Children are looked up by the exact names "Text" and "Selectd"; if either is
            // missing, this method throws.
            this.text = girdItem.Find("Text").gameObject;
            this.seleced = girdItem.Find("Selectd").gameObject;
            // Start with the number visible and the overlay hidden.
            this.text.SetActive(true);
            this.seleced.SetActive(false);
            this.girdItem = girdItem;
        }

        public void SetNumber(int num)
        {
            // Relies on InitItem having set text; the label shows the plain integer, e.g. 17 as
            // "17".
            this.number = num;
            this.text.GetComponent<Text>().text = this.number.ToString();
        }

        #region select

        /// <summary>
        /// 设置某一个格子被选中
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="isDoSelectDefatThing"></param>
        /// <param name="isShowSmallToolsAnimation">是否显示item上掉落小的动画</param>
        public void SetNodeSelectd(bool isShow = true, bool isDoSelectDefatThing = true, bool isShowSmallToolsAnimation = true)
        {
            // Only a cell that is both Selected and showing its overlay is skipped. A Selected
            // cell whose overlay was hidden, for example by a BingoEffect swap, passes this check,
            // and its rewards are applied again when isDoSelectDefatThing is true.
            if (this.itemState == ItemState.Selected && this.seleced.activeSelf)
            {
                return;
            }
            itemState = ItemState.Selected;
            // Counters are updated right away, before the UI changes; the reward animations are
            // also gated on this flag, so passing false marks the cell without rewards or effects.
            if (isDoSelectDefatThing)
            {
                DoSelectNodeDefatThing();
            }
            DoRealNodeSelectd(isShow, isDoSelectDefatThing, isShowSmallToolsAnimation);
        }

        /// <summary>
        /// 播放选中item对应的音效
        /// </summary>
        public void PlaySoundByType()
        {
            // Each type maps to one sound. Diamond and ZhuanShi share daub_events, and types
            // without a branch here, such as Bingo, play nothing.
            if (this.itemType == ItemType.Number)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub, false, false);
            }
            if (this.itemType == ItemType.Coin)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_coin, false, false);
            }
            if (this.itemType == ItemType.Xp)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_xp, false, false);
            }
            if (this.itemType == ItemType.Diamond)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_events, false, false);
            }
            if (this.itemType == ItemType.AddTime)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.add_time, false, false);
            }
            if (this.itemType == ItemType.ZhuanShi)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_events, false, false);
            }
            if (this.itemType == ItemType.Box)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_chest, false, false);
            }
        }

        /// <summary>
        /// 执行选中状态UI操作
        /// </summary>
        private void DoRealNodeSelectd(bool isShow, bool isDoSelectDefatThing, bool IsShowAnimation = true)
        {
            // BingoEffect cells keep their current visuals; every other type swaps the number for
            // the overlay when isShow is true.
            if (isShow && this.itemType != ItemType.BingoEffect)
            {
                this.text.SetActive(false);
                if (this.itemType != ItemType.BingoEffect)
                {
                    this.seleced.SetActive(true);
                }
            }
            if (isDoSelectDefatThing)
            {
                // The 0.5 s delay lets the overlay show before the reward effects. The closure
                // reads itemType when it runs, so a type change within that half second changes
                // which effects play.
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    DoDeflatUIAnimation(IsShowAnimation);
                }, 0.5f);
            }
        }

        /// <summary>
        /// 通过item的类型执行相应的操作
        /// </summary>
        /// <param name="IsShowAnimation">是否播放动画</param>
        private void DoDeflatUIAnimation(bool IsShowAnimation = true)
        {
            float AnimationDelay = 0.2f;
            // Types other than Xp, Number and Coin receive +1 xp in DoSelectNodeDefatThing, shown
            // here as a 1-point xp fly 0.2 s later; Xp and Coin show their own amounts below.
            if (this.itemType != ItemType.Xp && this.itemType != ItemType.Number && this.itemType != ItemType.Coin && IsShowAnimation)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    BingoToolUiCtrl.instance.ShowFlyXp(this.girdItem.position, 1);
                }, AnimationDelay);
            }
            // Number cells only show the 1-point xp fly and return early, so the small-tool step
            // at the end is not reached for them.
            if (this.itemType == ItemType.Number)
            {
                if (IsShowAnimation)
                {
                    BingoToolUiCtrl.instance.ShowFlyXp(this.girdItem.position, 1);
                }
                return;
            }

            if (this.itemType == ItemType.Coin && IsShowAnimation)
            {
                BingoToolUiCtrl.instance.ShowFlayAdd(this.girdItem.position, BingoToolUiCtrl.instance.coinPrefab);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    BingoToolUiCtrl.instance.ShowFlyCoin(this.girdItem.position, 100);
                }, AnimationDelay);
            }

            if (this.itemType == ItemType.Xp && IsShowAnimation)
            {
                BingoToolUiCtrl.instance.ShowFlayAdd(this.girdItem.position, BingoToolUiCtrl.instance.xpPrefab);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    BingoToolUiCtrl.instance.ShowFlyXp(this.girdItem.position, 20);
                }, AnimationDelay);
            }

            // The diamond effect runs even without animation, starting from the game panel instead
            // of the cell. The counter was already incremented in DoSelectNodeDefatThing, so a
            // value of 1 means the first diamond, and the fly and sound are passed to the tip as
            // its callback.
            if (this.itemType == ItemType.Diamond)
            {
                var flyStartPos = BingoGameUiCtrl.instance.transform.position;
                if (IsShowAnimation)
                {
                    flyStartPos = this.girdItem.position;
                }
                if (PlayerDataMannager.playerGameDiamonCount == 1)
                {
                    BingoTimeReadingUICtrl.instance.ShowBoundPoolTip(() =>
                    {
                        BingoToolUiCtrl.instance.ShowFlyDiamon(flyStartPos);
                        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.gem_move, false, false);

                    });
                }
                else
                {
                    BingoToolUiCtrl.instance.ShowFlyDiamon(flyStartPos);
                    SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.gem_move, false, false);
                }
            }

            // After 1.5 s a Bingo cell becomes a BingoEffect cell, which hides its overlay, label
            // and small tool and spawns the effect object.
            if (this.itemType == ItemType.Bingo && IsShowAnimation)
            {
                BingoToolUiCtrl.instance.ShowFlayAdd(this.girdItem.position, BingoToolUiCtrl.instance.bingoPrefab);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    SetNodeItemType(ItemType.BingoEffect);
                }, 1.5f);
            }

            // 播放添加时间的动画
            if (this.itemType == ItemType.AddTime)
            {
                // The +10 time effect shows even without animation; only the flying add-time icon
                // depends on IsShowAnimation.
                if (IsShowAnimation)
                {
                    BingoToolUiCtrl.instance.ShowFlayAdd(this.girdItem.position, BingoToolUiCtrl.instance.addTimePrefab);
                }

                BingoToolUiCtrl.instance.ShowTimeAddEffect(10);
            }

            if (this.itemType == ItemType.ZhuanShi && IsShowAnimation)
            {
                BingoToolUiCtrl.instance.ShowFlayAdd(this.girdItem.position, BingoToolUiCtrl.instance.zhuanShiPrefab);
            }

            if (this.itemType == ItemType.Box && IsShowAnimation)
            {
                BingoToolUiCtrl.instance.ShowFlayAdd(this.girdItem.position, BingoToolUiCtrl.instance.boxPrefab);
            }


            // Hides the object spawned by SetNodeItemType, found by the name it was given, once
            // its reward has been shown.
            Transform smallTools = girdItem.Find(m_SmallToolsName);
            if (smallTools != null)
            {
                smallTools.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 做相对应item的添加操作
        /// </summary>
        private void DoSelectNodeDefatThing()
        {
            // Every type except Xp and Number gains 1 xp; Number gains 1 xp and nothing else, and
            // Xp gains 20 instead. Example: a Coin cell adds 1 xp and 100 coins.
            if (this.itemType != ItemType.Xp && this.itemType != ItemType.Number)
            {
                PlayerGlobalData.getXpForNowBureau++;
            }
            if (this.itemType == ItemType.Number)
            {
                PlayerGlobalData.getXpForNowBureau++;
                return;
            }
            if (this.itemType == ItemType.Coin)
            {
                PlayerGlobalData.getCoinForNowBureau += 100;
            }
            if (this.itemType == ItemType.Xp)
            {
                PlayerGlobalData.getXpForNowBureau += 20;
            }

            if (this.itemType == ItemType.Diamond)
            {
                // Diamonds are counted in shared player data. The first one records the current
                // time in ticks as a string, and a count of exactly 5 adds the current
                // PlayerGameCoinForDiamon to the coins and resets that amount to
                // PlayerStartGameCoinForDiamon.
                PlayerDataMannager.playerGameDiamonCount++;


                if (PlayerDataMannager.playerGameDiamonCount == 1)
                {
                    PlayerDataMannager.PlayerGetFirstGetGameDiamonTime = System.DateTime.Now.Ticks.ToString();
                }

                if (PlayerDataMannager.playerGameDiamonCount == 5)
                {
                    PlayerGlobalData.getCoinForNowBureau += PlayerDataMannager.PlayerGameCoinForDiamon;
                    PlayerDataMannager.PlayerGameCoinForDiamon = PlayerDataMannager.PlayerStartGameCoinForDiamon;
                }
            }

            if (this.itemType == ItemType.AddTime)
            {
                BingoGameUiCtrl.instance.AddTime(10, false);
            }

            if (this.itemType == ItemType.ZhuanShi)
            {
                PlayerGlobalData.getZhuanShiForNowBureau++;
            }

            if (this.itemType == ItemType.Box)
            {
                PlayerDataMannager.getBoxForNowBureau++;
            }
        }
        #endregion

        /// <summary>
        /// Names given to spawned objects so girdItem.Find can locate them later; this class only
        /// looks up the small-tool name.
        /// </summary>
        private static string m_SmallToolsName = "samllTool";
        private static string m_BingGoEffectName = "BingoEffect";

        public GameObject SetNodeItemType(ItemType type, bool isCreateObj = true)
        {
            // lastType lets a repeat BingoEffect request return before spawning a second effect
            // object.
            var lastType = this.itemType;

            // AutoSelect1 keeps the current type but still spawns the prefab looked up for
            // AutoSelect1.
            if (type != ItemType.AutoSelect1)
            {
                this.itemType = type;
            }

            // With isCreateObj false only the type changes; nothing is spawned or hidden.
            if (!isCreateObj)
            {
                return null;
            }

            var prefab = BingoToolUiCtrl.instance.GetFlyPreFabByItemType(type);
            if (type == ItemType.BingoEffect)
            {
                if (lastType == ItemType.BingoEffect) return null;
                this.seleced.gameObject.SetActive(false);
                this.text.gameObject.SetActive(false);
                if (girdItem.Find(m_SmallToolsName) != null)
                {
                    girdItem.Find(m_SmallToolsName).gameObject.SetActive(false);
                }
            }

            if (prefab == null)
            {
                return null;
            }

            GameObject objCreate = GameObject.Instantiate(prefab);
            objCreate.SetActive(true);

            if (type == ItemType.BingoEffect)
            {
                objCreate.name = m_BingGoEffectName;
            }
            else
            {
                objCreate.name = m_SmallToolsName;
            }

            // Parented without keeping world position, made the first child so the later siblings
            // such as the label and overlay draw over it, and centred on the cell's local origin.
            objCreate.transform.SetParent(this.girdItem, false);
            objCreate.transform.SetAsFirstSibling();
            objCreate.transform.localPosition = Vector3.zero;

            return objCreate;
        }


        /// <summary>
        /// Slides the overlay from startPos, in world space, to the cell over time seconds with
        /// iTween, and hides the label when the slide ends; it does not change itemState or grant
        /// rewards.
        /// </summary>
        public void ShowSelectMoveAnimation(Vector3 startPos, float time)
        {
            this.seleced.transform.position = startPos;
            this.seleced.SetActive(true);
            iTween.MoveTo(this.seleced, this.girdItem.position, time);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                this.text.SetActive(false);
            }, time);
        }
    }
}
