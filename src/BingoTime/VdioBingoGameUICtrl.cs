/*
 * Runs a video-bingo round in which a whole list of call numbers is built up front and then called
 * one at a time on a timer. GameStart builds the list through GetBingoNumber, which draws five
 * candidate lists from each card's key and non-key numbers, scores each by counting the lines it
 * completes on every card, and keeps the one closest to a randomly picked target bingo count.
 * ChildUpdate then runs ChangeNumber every callNumberSpeedToTime seconds; each called number goes
 * into _showedNumbers, which OnPanelSelectNumber checks to accept a daub. When the list runs out
 * the round clock starts, and AddNumberBall can append more balls and resume calling. StartGuide
 * and EndGuide replace the first calls with fixed cells of the first card during the guided round,
 * and StartTest simulates many rounds to log a tally of bingo counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

namespace BingoTime
{
    public class VdioBingoGameUICtrl : BingoGameUiCtrl
    {
        /// <summary>
        /// Call order for the round, filled by GetBingoNumber and extended by ReailAddNumberBall;
        /// _nowBingoNumber is the index of the next ball to call.
        /// </summary>
        private List<int> _bingoNumbers;
        private int _nowBingoNumber;
        /// <summary>
        /// Every number already called; a daub counts only if its number is in here.
        /// </summary>
        private List<int> _showedNumbers = new List<int>();
        /// <summary>
        /// Balls called per round before extra balls are added, and the target length of each
        /// candidate list in GetBingoNumber.
        /// </summary>
        private int _bingoNnmbersCount = 29;
        /// <summary>
        /// True only after the balls run out, so GameTimeCalt lets the round clock run only then.
        /// </summary>
        private bool _isStartCalcTime;
        private VdioBingoToolsUICtrl _toolUICtrl;
        private VdioBingoReadingUICtrl _readingUICtrl;
        /// <summary>
        /// ChangeNumber invokes this without a null check one second after each ball is drawn, so a
        /// subscriber must be in place before the first call.
        /// </summary>
        public UnityAction<int> onChangeNumberBall;
        public UnityAction onChangeBallUseUp;
        public UnityAction<int> onAddNumber;
        /// <summary>
        /// Indexed by card count minus one: with 3 cards a round aims for bingos half of the time.
        /// </summary>
        private float[] _cardCountToReward = { 0.30f, 0.40f, 0.50f, 0.60f };//根据卡片选择局数的概率
        protected override void ChildAwake()
        {
            m_NetBallBtn.gameObject.SetActive(false);
            _autoSelectButton = transform.Find("GameContent/AutoSelect").GetComponent<Toggle>();
            _autoSelectButton.onValueChanged.AddListener(OnCickAutoSelectBall);
        }

        protected override void ChildStart()
        {
            _toolUICtrl = (VdioBingoToolsUICtrl)BingoToolUiCtrl.instance;
            _readingUICtrl = (VdioBingoReadingUICtrl)BingoTimeReadingUICtrl.instance;
            // ChangeNumber raises this event without a null check, so this subscription must exist
            // before any ball is called.
            onChangeNumberBall += OnChangeNumber;
            _toolUICtrl.ShowLeftNumber(_bingoNnmbersCount);
            _autoSelectButton.isOn = PlayerDataMannager.vdioBingoIsAutoSelectNumber == 1;
            if (m_Panels.Count < 3)
            {
                _readingUICtrl.CenterPanel();
            }
            // The auto-daub toggle stays hidden until guide step 23 has state 1.
            if (TouristGuideManager.GetTouristGuideState(touriguideIndex) != 1)
            {
                _autoSelectButton.gameObject.SetActive(false);
            }
        }


        protected override void ShowReading()
        {
            // Only on the first play of the level is the rules box shown first; both paths end in
            // the same countdown with OnReadingFish.
            if (PlayerGlobalData.playerPlayerCurrentlevelTimes == 1)
            {
                MessageBoxCtrl.OpenMessageBox(MessageBoxType.BingoTip, "Video Bingo", "  Reward Way: 5 horizontal,5 vertical, 2 diagonal and the corner.\n\r\n\r  Rules: bad daub doesn’t count; when all the number are called out,the round is over. \n\r\n\r                          Let’s go bingo! ", (bool isOk) =>
                {
                    BingoTimeReadingUICtrl.instance.ShowReading123(OnReadingFish);
                }, true);
            }
            else
            {
                BingoTimeReadingUICtrl.instance.ShowReading123(OnReadingFish);
            }
        }
        /// <summary>
        /// Guide step checked at start; while its state is not 1, the guided round drives the first
        /// calls instead of the timer.
        /// </summary>
        int touriguideIndex = 23;
        protected override void GameStart()
        {
            PlayerDataMannager.gameState = GameState.PlayIng;
            m_IsAllowChangePage = true;
            // Card count picks the target bingo count, and the call list for the whole round is
            // built once here.
            _bingoNumbers = GetBingoNumber(GetBingoCount(m_Panels.Count));
            if (TouristGuideManager.GetTouristGuideState(touriguideIndex) == 1)
            {
                // Calls the first ball at once, then lets ChildUpdate call the rest on the timer.
                ChangeNumber();
                _vdioBingoCanChangeNumber = true;
            }
            else
            {
                // Timer calling stays off here; StartGuide and EndGuide call the balls during the
                // guide.
                TouristGuideManager.TouristGuide(touriguideIndex, this);
            }
        }

        /// <summary>
        /// Each of five candidates is scored by the total lines it completes on all cards with the
        /// center free; the score is appended as the last element while choosing and removed before
        /// the winner is shuffled and the diamond number placed.
        /// </summary>
        private List<int> GetBingoNumber(int bingoCount)
        {

            List<BingoShape> shapes = new List<BingoShape>();
            List<int> panelKeyNumber = new List<int>();
            List<int> panelDoNotKeyNumber = new List<int>();
            List<Dictionary<int, List<List<int>>>> keyToNoKeyNumbers = new List<Dictionary<int, List<List<int>>>>();
            for (int i = 0; i < m_Panels.Count; i++)
            {
                BingoShape shape = new BingoShape(5, 5);
                shape.InitShapeNumber(m_Panels[i].panelNumber);
                shape.CreateKeyAndNoKeyNumber();
                panelKeyNumber.AddRange(NumbersBallToNumberList(shape.keyNumber.ToArray()));
                panelDoNotKeyNumber.AddRange(NumbersBallToNumberList(shape.dontkeyNumber.ToArray()));
                shapes.Add(shape);
                keyToNoKeyNumbers.Add(KeyBallMapToNumberKeyMap(shape.keyToDontKeyMap));
            }
            // Numbers that are key on any card are dropped from the non-key pool, so no number
            // counts as both.
            panelDoNotKeyNumber.DistinctList<int>();
            panelKeyNumber.DistinctList<int>();
            panelDoNotKeyNumber.ExceptList<int>(panelKeyNumber);
            List<List<int>> numbers = new List<List<int>>();
            // Each draw reshuffles the key list in place, so the five candidates differ.
            for (int i = 0; i < 5; i++)
            {
                List<int> bingoNumbers = GetNumberByKeyAndNokeyNumber(panelKeyNumber, panelDoNotKeyNumber, _bingoNnmbersCount, bingoCount, keyToNoKeyNumbers);
                int shapeBingoCount = 0;
                for (int j = 0; j < shapes.Count; j++)
                {
                    shapes[j].SetShapeState(bingoNumbers);
                    // The center cell is treated as already marked when counting lines.
                    shapes[j].shape[2, 2].isSelect = true;
                    List<BingoNumber[]> bingos = shapes[j].GetShapeBingo();
                    shapeBingoCount += bingos.Count;
                    // Clears marks so the next candidate is scored on unmarked cards.
                    shapes[j].ClearnState(false);
                }
                bingoNumbers.Add(shapeBingoCount);
                numbers.Add(bingoNumbers);
            }

            // The comparator returns true when the new candidate's total is strictly closer to the
            // target, so with target 2 and totals 0, 3, 1, 2, 4 the 2 wins; the result is used as
            // an index into numbers.
            int biggetBingoCountIndex = numbers.Max<List<int>>((List<int> alery, List<int> now) =>
            {
                return Mathf.Abs(now[now.Count - 1] - bingoCount) < Mathf.Abs(alery[alery.Count - 1] - bingoCount);
            });
            List<int> selectNmubers = numbers[biggetBingoCountIndex];
            Debug.Log("bingoLog ---> " + "[targetBingoCount:" + bingoCount + "]  " + "[realBingoCount:" + selectNmubers[selectNmubers.Count - 1] + "]");
            // Drops the appended score so only call numbers remain.
            selectNmubers.RemoveAt(selectNmubers.Count - 1);

            // Shuffle comes before diamond placement so the diamond's early slot is kept.
            selectNmubers.RandomConfuseList<int>();
            CreateDiamonNumber(selectNmubers);
            return selectNmubers;

        }

        /// <summary>
        /// Moves the diamond cell's number into a random slot 0 to 14, so it is among the first
        /// fifteen balls; if it was not in the list it overwrites the number in that slot. Returns
        /// -1 and changes nothing when no diamond applies.
        /// </summary>
        private int CreateDiamonNumber(List<int> numbers)
        {
            int diamonNumber = GetdiamonNumber();
            if (diamonNumber == -1)
            {
                return diamonNumber;
            }
            // Integer Random.Range excludes the upper bound, giving 0 to 14.
            int index = UnityEngine.Random.Range(0, 15);
            int findIndex = numbers.IndexOf(diamonNumber);
            if (findIndex != -1)
            {
                CommonTools.Swap<int>(numbers, findIndex, index);
            }
            else
            {
                numbers[index] = diamonNumber;
            }
            return diamonNumber;
        }

        /// <summary>
        /// Returns the number under the first diamond cell, or -1 when playerGameDiamonCount is not
        /// zero or no card shows a diamond.
        /// </summary>
        private int GetdiamonNumber()
        {
            int diamonNumber = -1;
            if (PlayerDataMannager.playerGameDiamonCount != 0)
            {
                return diamonNumber;
            }
            List<BingoGirdNode> diamonNodes = GetNodesByType(ItemType.Diamond);
            if (diamonNodes.Count < 1)
            {
                return diamonNumber;
            }
            diamonNumber = diamonNodes[0].number;
            return diamonNumber;
        }

        /// <summary>
        /// Converts a card's key-to-companion map from cells to plain numbers; key cells must have
        /// distinct numbers, since Dictionary.Add throws on a repeated key. A null map gives null.
        /// </summary>
        private Dictionary<int, List<List<int>>> KeyBallMapToNumberKeyMap(Dictionary<BingoNumber, List<List<BingoNumber>>> src)
        {
            if (src == null)
            {
                return null;
            }
            Dictionary<int, List<List<int>>> temp = new Dictionary<int, List<List<int>>>();
            foreach (BingoNumber key in src.Keys)
            {

                List<List<BingoNumber>> value = null;
                if (src.TryGetValue(key, out value))
                {
                    List<List<int>> tempValue = new List<List<int>>();
                    for (int i = 0; i < value.Count; i++)
                    {
                        List<int> valueTemp = NumbersBallToNumberList(value[i].ToArray());
                        tempValue.Add(valueTemp);
                    }
                    temp.Add(key.number, tempValue);
                }
            }
            return temp;
        }
        /// <summary>
        /// Picks one companion list for key at random, or null when this map has no such key.
        /// </summary>
        private List<int> GetDontKeyBykey(Dictionary<int, List<List<int>>> keyToDontkeymap, int key)
        {
            List<List<int>> values = null;
            List<int> ret = null;
            if (keyToDontkeymap.TryGetValue(key, out values))
            {
                ret = values[UnityEngine.Random.Range(0, values.Count)];
            }
            return ret;
        }
        /// <summary>
        /// Shuffles the map list in place, takes a companion list for key from the first map that
        /// has one, and appends its numbers not yet in temp until temp holds maxCount.
        /// </summary>
        private void AddNokeyToTargetNumbers(List<int> temp, List<Dictionary<int, List<List<int>>>> keyToDontkeymaps, int key, int maxCount)
        {
            List<int> value = null;
            keyToDontkeymaps.RandomConfuseList<Dictionary<int, List<List<int>>>>();
            for (int i = 0; i < keyToDontkeymaps.Count; i++)
            {
                value = GetDontKeyBykey(keyToDontkeymaps[i], key);
                if (value != null)
                {
                    break;
                }
            }
            for (int i = 0; i < value.Count; i++)
            {
                if (temp.IndexOf(value[i]) != -1)
                {
                    continue;
                }
                if (temp.Count == maxCount)
                {
                    break;
                }
                temp.Add(value[i]);
            }
        }
        /// <summary>
        /// Builds one candidate of count numbers: some key numbers each followed by a companion
        /// list, then non-key numbers, topped up from a wider range when the non-key pool is small.
        /// It shuffles key, nokey and the map list in place, so repeated calls give different
        /// lists.
        /// </summary>
        private List<int> GetNumberByKeyAndNokeyNumber(List<int> key, List<int> nokey, int count, int bingoCount, List<Dictionary<int, List<List<int>>>> keyToDontkeymaps)
        {
            List<int> temp = new List<int>();
            // A zero target skips key picks, so the list holds only non-key and filler numbers.
            if (bingoCount != 0)
            {
                // Scales key picks by the target's size against the key pool: target 3 with 10
                // keys gives ceil(3 × 0.7) + round(0.3) = 3; target 5 with 5 keys gives ceil(0) +
                // round(1) = 1.
                bingoCount = Mathf.CeilToInt((bingoCount) * (1f - Mathf.Min((bingoCount * 1f) / key.Count, 1f))) + Mathf.RoundToInt((bingoCount * 1f) / key.Count);
            }
            key.RandomConfuseList<int>();
            for (int i = 0; i < bingoCount; i++)
            {
                // A count above the key total stops at the last key.
                if (i < key.Count)
                {
                    int tempNumber = key[i];
                    temp.Add(tempNumber);//key的数据放进去，
                    AddNokeyToTargetNumbers(temp, keyToDontkeymaps, tempNumber, count);
                }
            }

            // Small pool: take 14 to 16 shuffled non-key numbers, then fill from the
            // CreateNumbersForRange list with every key number removed, so the filler adds no
            // extra key numbers.
            if (nokey.Count < count)
            {
                List<int> all = PlayerDataMannager.CreateNumbersForRange(1, 76, count, true);
                all.ExceptList<int>(key);
                nokey.RandomConfuseList();
                int nokeyAmount = UnityEngine.Random.Range(14, 17);
                for (int i = 0; i < nokeyAmount; i++)
                {
                    if (i >= nokey.Count)
                    {
                        continue;
                    }
                    if (temp.IndexOf(nokey[i]) != -1)
                    {
                        continue;
                    }
                    temp.Add(nokey[i]);

                }
                for (int i = 0; i < all.Count; i++)
                {
                    if (temp.IndexOf(all[i]) != -1)
                    {
                        continue;
                    }
                    temp.Add(all[i]);
                    // Checked after adding, so the loop stops as soon as the list reaches count.
                    if (temp.Count == count)
                    {
                        break;
                    }
                }
                return temp;
            }
            // Large pool: fill from shuffled non-key numbers until count is reached.
            nokey.RandomConfuseList<int>();
            for (int i = 0; i < nokey.Count; i++)
            {
                if (temp.Count == count) { break; }
                if (temp.IndexOf(nokey[i]) != -1) { continue; }
                temp.Add(nokey[i]);
            }
            return temp;
        }

        /// <summary>
        /// Extracts cell numbers in array order; null in gives null out.
        /// </summary>
        private List<int> NumbersBallToNumberList(BingoNumber[] number)
        {
            if (number == null)
            {
                return null;
            }
            List<int> list = new List<int>();
            foreach (BingoNumber bingoNumber in number)
            {
                list.Add(bingoNumber.number);
            }
            return list;
        }

        /// <summary>
        /// For each number of excpet found in src, removes it and appends a random replacement in
        /// [min, max) not already in src, so src keeps its size; returns untouched when the range
        /// is narrower than src.
        /// </summary>
        private void RandomSetNumber(List<int> src, List<int> excpet, int min, int max)
        {
            if (max - min < src.Count)
            {
                return;
            }
            for (int i = 0; i < excpet.Count; i++)
            {
                if (src.IndexOf(excpet[i]) == -1)
                {
                    continue;
                }
                int newNumber = UnityEngine.Random.Range(min, max);
                while (src.IndexOf(newNumber) != -1)
                {
                    newNumber = UnityEngine.Random.Range(min, max);
                }
                src.Remove(excpet[i]);
                src.Add(newNumber);
            }
        }

        /// <summary>
        /// Makes every number of join present in src without changing its length: each missing one
        /// replaces a number near the end of src, skipping numbers that belong to join. With src
        /// [1,2,3,4] and join [9,3], 4 is replaced, giving [1,2,3,9].
        /// </summary>
        private void JionNumber(List<int> src, List<int> join)
        {
            List<int> temp = new List<int>();
            for (int i = 0; i < join.Count; i++)
            {
                if (src.IndexOf(join[i]) == -1)
                {
                    temp.Add(join[i]);
                }
            }
            int index = 0;
            for (int i = 0; i < temp.Count; i++)
            {
                // index also steps over the numbers appended so far, which now sit at the end.
                while (join.IndexOf(src[src.Count - 1 - index]) != -1)
                {
                    index++;
                }
                src.RemoveAt(src.Count - 1 - index);
                src.Add(temp[i]);
                index++;
            }
        }

        /// <summary>
        /// With probability _cardCountToReward[carCount - 1] returns 1 to carCount + 1, else 0; two
        /// cards give a 40% chance of 1 to 3. carCount must be 1 to 4 to index the array.
        /// </summary>
        private int GetBingoCount(int carCount)
        {
            int count = 0;
            if (UnityEngine.Random.value < _cardCountToReward[carCount - 1])
            {
                count = UnityEngine.Random.Range(1, carCount + 2);
            }
            return count;
        }

        protected override bool OnPanelSelectNumber(int number)
        {
            bool isSelect = false;
            // A daub counts only if its number was already called; a valid one updates tool charge
            // 0.1 s later.
            if (CheckIsSelectInTarget(number))
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    UpDateToolsCharge();
                }, 0.1f);
                isSelect = true;
            }
            else
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_wrong);
            }
            return isSelect;
        }

        public override void UpDateToolsCharge()
        {
            // Charge updates only while the timer is calling balls, so not during the guide or
            // after the balls run out.
            if (_vdioBingoCanChangeNumber)
            {
                base.UpDateToolsCharge();
            }
        }

        private bool CheckIsSelectInTarget(int number)
        {
            if (_showedNumbers.IndexOf(number) == -1)
            {
                return false;
            }
            return true;
        }
        protected override void OnCickAutoSelectBall(bool isAuto)
        {
            _isAutoSelectNumber = isAuto;
            // Stored as 1 or 0 so ChildStart restores the toggle next time.
            PlayerDataMannager.vdioBingoIsAutoSelectNumber = (isAuto) ? 1 : 0;
        }
        protected override void GameTimeCalt()
        {
            // The round clock runs only after the ball list is used up.
            if (!_isStartCalcTime)
            {
                return;
            }

            base.GameTimeCalt();
        }
        /// <summary>
        /// Empty override, so this mode plays nothing here.
        /// </summary>
        protected override void PlayeGameTimeLostSound()
        {

        }
        protected override void ChildUpdate()
        {
            CaulatChangeNumberTime();
        }
        /// <summary>
        /// Seconds since the last call; reset to 0 on each call and when balls are added.
        /// </summary>
        private float _vdioBingoChangeNumberSpeedFlage;
        /// <summary>
        /// True only while the timer should call balls: set by GameStart outside the guide and
        /// after extra balls, cleared when the list runs out.
        /// </summary>
        private bool _vdioBingoCanChangeNumber;
        private void CaulatChangeNumberTime()
        {
            if (PlayerDataMannager.gameState != GameState.PlayIng)
            {
                return;
            }
            if (!_vdioBingoCanChangeNumber)
            {
                return;
            }
            _vdioBingoChangeNumberSpeedFlage += Time.deltaTime;
            if (_vdioBingoChangeNumberSpeedFlage >= PlayerDataMannager.callNumberSpeedToTime)
            {
                // Reset to 0 rather than reduced, so any overshoot within the frame is dropped.
                _vdioBingoChangeNumberSpeedFlage = 0;
                ChangeNumber();
            }
        }
        /// <summary>
        /// The ball counts as called at once; its sound and onChangeNumberBall follow after 1 s,
        /// and it joins the tool UI after 2 s. On the last ball the timer stops and the round clock
        /// starts while the delayed callbacks still run.
        /// </summary>
        private void ChangeNumber()
        {
            int number = _bingoNumbers[_nowBingoNumber];
            // Added before the delayed announcement, so a daub on this number is accepted right
            // away.
            _showedNumbers.Add(number);
            _nowBingoNumber += 1;
            GameObject tempBall = _toolUICtrl.CreateBall(number);
            _toolUICtrl.PlayBallStartShowAnimation(tempBall);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    _toolUICtrl.AddBall(tempBall);
                }, 1f);
                SingleObject<SoundManager>.instance.PlayNumber(number);
                onChangeNumberBall(number);
            }, 1f);

            if (_nowBingoNumber >= _bingoNumbers.Count)
            {
                if (onChangeBallUseUp != null)
                {
                    onChangeBallUseUp();
                }
                _vdioBingoCanChangeNumber = false;
                OnNumberUseUp();
            }
        }
        /// <summary>
        /// 通知监听的对象改变的数字球
        /// </summary>
        /// <param name="number"></param>
        private void OnChangeNumber(int number)
        {
            // Runs for each announced ball; auto-daub follows 0.5 s later when enabled.
            _toolUICtrl.ShowLeftNumber(_bingoNumbers.Count - _nowBingoNumber);
            if (_isAutoSelectNumber)
            {

                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    AutoSelectNumber(number);
                }, 0.5f);

            }
        }
        /// <summary>
        /// 数字球用完后的业务
        /// </summary>
        private void OnNumberUseUp()
        {
            // Starts the round clock from zero with VdioBingoCanuseTime.
            _isStartCalcTime = true;
            m_GameCanUseTime = PlayerDataMannager.VdioBingoCanuseTime;
            m_GameUseTime = 0;
        }

        /// <summary>
        /// Extra balls are added 1 s after the request.
        /// </summary>
        public void AddNumberBall(int count)
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {

                ReailAddNumberBall(count);
            }, 1f);
        }

        private void ReailAddNumberBall(int count)
        {
            List<int> newNumbers = new List<int>();
            // Draws unique numbers in 1 to 75 not already in the list; count must not exceed the
            // numbers still free, or this loop never ends.
            while (newNumbers.Count < count)
            {
                int ballNumber = UnityEngine.Random.Range(1, 76);
                if (_bingoNumbers.IndexOf(ballNumber) == -1 && newNumbers.IndexOf(ballNumber) == -1)
                {
                    newNumbers.Add(ballNumber);
                }
            }
            _bingoNumbers.AddRange(newNumbers);
            _toolUICtrl.ShowLeftNumber(_bingoNumbers.Count - _nowBingoNumber);
            if (onAddNumber != null)
            {
                onAddNumber(count);
            }
            // After the go prompt, calls one ball at once, restarts the timer and stops the round
            // clock, so calling resumes as at game start.
            BingoTimeReadingUICtrl.instance.ShowReadGo(() =>
            {
                ChangeNumber();
                _vdioBingoChangeNumberSpeedFlage = 0;
                _vdioBingoCanChangeNumber = true;
                _isStartCalcTime = false;
                m_GameUseTime = 0;

            });
        }

        protected override ItemType GetRandCanUseType()
        {
            ItemType useItemType = ItemType.None;
            m_CanUseTools.Clear();
            // Collects each tool type the player holds at least one of, except AddTime, and
            // returns one at random, or None when there are none.
            foreach (object key in PlayerDataMannager.allToolsData.Keys)
            {
                string toolsKey = key as string;
                ItemType type = PlayerDataMannager.ToolsKeyToType(toolsKey);
                if (type == ItemType.AddTime)
                {
                    continue;
                }
                int toolCount = PlayerDataMannager.GetToolsCount(type);
                if (toolCount > 0)
                {
                    m_CanUseTools.Add(type);
                }
            }
            if (m_CanUseTools.Count > 0)
            {
                useItemType = m_CanUseTools[UnityEngine.Random.Range(0, m_CanUseTools.Count)];
            }
            return useItemType;
        }
        public override void DoGameOver(bool isDirctToGameSumary = false)
        {
            // Bingo totals are refreshed before the reading UI runs its game-over flow.
            UpDateAllBingoCount();
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.round_over);
            _readingUICtrl.VidoBingoTimeGameOver(isDirctToGameSumary);
        }

        public override void ShowAndHidenNextBallButton(bool IsShow)
        {

        }
        public override void ColoseGameUI(GameAsset openUIType)
        {

            // Opens the summary first; its callback fades this UI's canvas group and closes
            // GameMain after the same fade time.
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeSumary, null, (UnityEngine.GameObject obj) =>
            {
                ColorAnimation.OnlyCanvasGroup(gameObject, PlayerDataMannager.UICloseAlpha, PlayerDataMannager.colseUIUseTime);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    SingleObject<UIManager>.instance.Close(UIType.GameMain);
                }, PlayerDataMannager.colseUIUseTime);
            }, null);

        }

        public override void UseHuoJian()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.rocket);
            int panelMax = GetPanelMax();
            for (int i = 0; i < m_Panels.Count; i++)
            {
                // Two cards per page: a card is on the current page when its index runs from (page
                // − 1) × 2 up to GetPanelMax(), so page 2 starts at index 2.
                m_Panels[i].UseHuoJian(((i >= (m_PanelCurrentPage - 1) * 2) && (i < GetPanelMax())));
            }
            _readingUICtrl.HideenBuyHuoJianButton();
            // Bingo totals are recounted 5 s after the rocket.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                UpDateAllBingoCount();
            }, 5);

        }

        public override void CloseUI()
        {
            SingleObject<UIManager>.instance.Close(UIType.GameMain);
        }
        public override void StartGuide(int index)
        {
            // Guide step 3: cards become unclickable, the first four calls are replaced by fixed
            // cells of the first card, and the first of them is called.
            if (index == 3)
            {
                for (int i = 0; i < m_Panels.Count; i++)
                {
                    m_Panels[i].gird.girdCanClick = false;
                }
                List<int> guideNumbersList = GetTouriGuideNumber();
                for (int i = 0; i < guideNumbersList.Count; i++)
                {
                    // Overwrites positions 0 to 3, which ChangeNumber calls next since calling has
                    // not started in the guided round.
                    _bingoNumbers[i] = guideNumbersList[i];
                }
                ChangeNumber();
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    VidoGameTouristGuideUICtrl.instance.ShowArrowAndButton();
                }, 1);
            }
        }

        /// <summary>
        /// Cells 14, 13, 11 and 10 of the first card's panelNumber, in the order the guide calls
        /// them.
        /// </summary>
        protected List<int> GetTouriGuideNumber()
        {
            List<int> guideNumbersList = new List<int>();
            guideNumbersList.Add(m_Panels[0].panelNumber[14]);
            guideNumbersList.Add(m_Panels[0].panelNumber[13]);
            guideNumbersList.Add(m_Panels[0].panelNumber[11]);
            guideNumbersList.Add(m_Panels[0].panelNumber[10]);
            return guideNumbersList;
        }

        public override void EndGuide(int index)
        {
            // Steps 3 to 6 each daub on the first card the number called for that step, in
            // GetTouriGuideNumber's order.
            if (index <= 6)
            {
                int number = 0;
                if (index == 3) { number = m_Panels[0].panelNumber[14]; }
                if (index == 4) { number = m_Panels[0].panelNumber[13]; }
                if (index == 5) { number = m_Panels[0].panelNumber[11]; }
                if (index == 6) { number = m_Panels[0].panelNumber[10]; }
                BingoGirdNode node = m_Panels[0].GetNodesByNumber(number)[0];
                m_Panels[0].AutoSelectNode(node);
                // After steps 3 to 5 the next guide ball is called 2 s later and the guide
                // continues 1 s after that.
                if (index < 6)
                {
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                        ChangeNumber();
                        SingleObject<SchudleManger>.instance.Schudle(() =>
                        {
                            VidoGameTouristGuideUICtrl.instance.ContiuneTouristGuide();
                        }, 1f);
                    }, 2);
                }
            }
            // Step 6 starts guide step 24 after 2 s; step 24 ends the game at once.
            if (index == 6)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    TouristGuideManager.TouristGuide(24, this);
                }, 2);
            }
            if (index == 24)
            {
                DoGameNoDelayOver();
            }
        }



        /// <summary>
        /// Simulates rounds, one per frame: each costs carCount from startDiamon, stops when that
        /// can't be paid, and adds one per bingo. bingoShowList counts rounds by bingo total and is
        /// logged at the end, so a total above 19 falls outside it.
        /// </summary>
        protected override IEnumerator StartTest(int times, int carCount, int startDiamon)
        {
            // Deletes every PlayerPrefs key before the run.
            PlayerPrefs.DeleteAll();
            int nowTimes = 0;
            int[] bingoShowList = new int[20];
            while (nowTimes < times)
            {
                nowTimes += 1;
                if (startDiamon < carCount)
                {
                    break;
                }
                startDiamon -= carCount;
                List<List<int>> panelNumbers = new List<List<int>>();
                for (int i = 0; i < carCount; i++)
                {
                    panelNumbers.Add(CreateUseNumbers());
                }
                // Uses the overload below, which retries draws instead of choosing among five and
                // places no diamond.
                List<int> callNumbers = GetBingoNumber(panelNumbers, GetBingoCount(carCount));
                List<BingoShape> shapes = new List<BingoShape>();
                for (int i = 0; i < panelNumbers.Count; i++)
                {
                    BingoShape shape = new BingoShape(5, 5);
                    shape.InitShapeNumber(panelNumbers[i]);
                    shapes.Add(shape);
                }
                int shapeBingoCount = 0;
                for (int i = 0; i < shapes.Count; i++)
                {
                    shapes[i].shape[2, 2].isSelect = true;
                    shapes[i].SetShapeState(callNumbers);
                    List<BingoNumber[]> bingoWay = shapes[i].GetShapeBingo();
                    if (bingoWay.Count > 0)
                    {
                        shapeBingoCount += bingoWay.Count;
                    }
                    shapes[i].ClearnState(false);
                }
                startDiamon += shapeBingoCount;
                Debug.Log("[times:" + nowTimes + "]" + " [bingo count:" + shapeBingoCount + "]  [startDiamon:" + startDiamon + "] ");
                bingoShowList[shapeBingoCount] += 1;
                yield return null;
            }
            string str = "->>>the test reulst: ";
            for (int i = 0; i < bingoShowList.Length; i++)
            {
                str += "[" + i + ":" + bingoShowList[i] + "] ";
            }
            Debug.Log(str);
        }
        /// <summary>
        /// Draws a list and rescores it until its total equals bingoCount, at most ten checks; if
        /// none match, the list returned is the one drawn after the tenth check, which is never
        /// scored.
        /// </summary>
        private List<int> GetBingoNumber(List<List<int>> panels, int bingoCount)
        {

            List<BingoShape> shapes = new List<BingoShape>();
            List<int> panelKeyNumber = new List<int>();
            List<int> panelDoNotKeyNumber = new List<int>();
            List<Dictionary<int, List<List<int>>>> keyToNoKeyNumbers = new List<Dictionary<int, List<List<int>>>>();
            for (int i = 0; i < panels.Count; i++)
            {
                BingoShape shape = new BingoShape(5, 5);
                shape.InitShapeNumber(panels[i]);
                shape.CreateKeyAndNoKeyNumber();
                panelKeyNumber.AddRange(NumbersBallToNumberList(shape.keyNumber.ToArray()));
                panelDoNotKeyNumber.AddRange(NumbersBallToNumberList(shape.dontkeyNumber.ToArray()));
                shapes.Add(shape);
                keyToNoKeyNumbers.Add(KeyBallMapToNumberKeyMap(shape.keyToDontKeyMap));
            }
            panelDoNotKeyNumber.DistinctList<int>();
            panelKeyNumber.DistinctList<int>();
            panelDoNotKeyNumber.ExceptList<int>(panelKeyNumber);
            List<int> bingoNumbers = GetNumberByKeyAndNokeyNumber(panelKeyNumber, panelDoNotKeyNumber, _bingoNnmbersCount, bingoCount, keyToNoKeyNumbers);
            int i1 = 0;
            while (i1 < 10)
            {
                i1 += 1;

                int shapeBingoCount = 0;
                for (int j = 0; j < shapes.Count; j++)
                {
                    shapes[j].SetShapeState(bingoNumbers);
                    shapes[j].shape[2, 2].isSelect = true;
                    List<BingoNumber[]> bingos = shapes[j].GetShapeBingo();
                    shapeBingoCount += bingos.Count;
                    shapes[j].ClearnState(false);
                }
                if (shapeBingoCount == bingoCount){break;}
                bingoNumbers = GetNumberByKeyAndNokeyNumber(panelKeyNumber, panelDoNotKeyNumber, _bingoNnmbersCount, bingoCount, keyToNoKeyNumbers);
            }

            bingoNumbers.RandomConfuseList();
            return bingoNumbers;

        }
    }
}
