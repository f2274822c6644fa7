/*
 * Models a bingo card as a grid of BingoNumber cells, shape[i, j], where i picks the line that
 * PrintShape logs and j the position in that line. The constructor fills the grid and then builds
 * bingoShape, the list of winning lines. Each line holds references to the same cell objects, so
 * marks set later through SetShapeState or ClearnState show up in GetShapeBingo without
 * rebuilding. InitShapeNumber loads numbers line by line. CreateKeyAndNoKeyNumber splits the cells
 * into key cells, each mapped to the other cells of its column and line, and all remaining cells;
 * it picks the key positions at random on each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BingoTime
{
    public class BingoShape
    {
        /// <summary>
        /// Indexed [line, position]; the size is fixed by the constructor.
        /// </summary>
        public BingoNumber[,] shape;
        /// <summary>
        /// Holds the corner set, both diagonals when the grid is square, every line and every
        /// column.
        /// </summary>
        public List<BingoNumber[]> bingoShape = new List<BingoNumber[]>();
        /// <summary>
        /// Filled by CreateKeyAndNoKeyNumber; its first entry is always shape[0, _vert - 1].
        /// </summary>
        public List<BingoNumber> keyNumber = new List<BingoNumber>();
        public List<BingoNumber> dontkeyNumber = new List<BingoNumber>();
        /// <summary>
        /// For each key cell there are two lists from GetDontKey: the rest of its column (same j)
        /// and the rest of its line (same i).
        /// </summary>
        public  Dictionary<BingoNumber, List<List<BingoNumber>>> keyToDontKeyMap = new Dictionary<BingoNumber, List<List<BingoNumber>>>();

        private int _hori;
        private int _vert;
        public BingoShape(int hori,int vert)
        {
            _hori = hori;
            _vert = vert;
            shape = new BingoNumber[hori, vert];
            for (int i = 0; i < _hori; i++)
            {
                for (int j = 0; j < _vert; j++)
                {
                    shape[i, j] = new BingoNumber();
                }
            }

            // Must run after the grid is filled, because the line arrays copy the cell references
            // present at this moment.
            CreateBingoShape();

        }
        //初始化每个itme的选中状态
        public void SetShapeState( int hori, int vert, bool state)
        {
            // Indices past the grid size are ignored rather than throwing.
            if(hori>=_hori| vert >= _vert)
            {
                return;
            }

            shape[hori, vert].isSelect = state;
        }
        //初始化Bingo数据
        public void InitShapeNumber(List<int> numbers)
        {
            // A list shorter than the grid leaves every number unchanged, and entries past _hori *
            // _vert are ignored.
            if(numbers.Count<_hori*_vert)
            {
                return;
            }

            for (int i = 0; i < _hori; i++)
            {
                 for (int j = 0; j < _vert; j++)
                 {
                    // Numbers fill the grid line by line: on a 5x5 card, cell [2, 3] takes
                    // numbers[2 * 5 + 3] = numbers[13].
                    shape[i, j].number = numbers[i * _vert + j];             
                 }
            }
        }
        public void PrintShape()
        {
            for (int i = 0; i < _hori; i++)
            {
                string temp = "line " +i +" :[ ";
                for (int j = 0; j < _vert; j++)
                {
                    temp += shape[i, j].number + ", ";
                }
                temp += "]";
                Debug.Log(temp);

            }
        }
        public void PrintKeyNumber()
        {
            string temp = "keyNumber:[";
            for (int i = 0; i < keyNumber.Count; i++)
            {
                temp += keyNumber[i].number + ",";

            }
            temp += "]";
            Debug.Log(temp);

        }

        //创建所有可能五连线情况
        public void CreateBingoShape()
        {
            BingoNumber[] numbers = null;
            BingoNumber[] numbers2 = null;

          // Four (i, j) pairs are read two at a time; on a square grid they are the four corner
          // cells, which form one four-cell winning set.
          int [] activeIndex = { 0, 0, 0, _vert - 1, _hori - 1, 0, _vert - 1, _hori - 1 };
          numbers = new BingoNumber[4];

            for (int i = 0; i < activeIndex.Length; i += 2)
            {
                numbers[i / 2] = shape[activeIndex[i], activeIndex[i + 1]];

            }
            bingoShape.Add(numbers);

            // Diagonals exist only on a square grid: numbers runs from [0,0] to [n-1,n-1], and
            // numbers2 runs from [n-1,0] up to [0,n-1].
            if (_vert == _hori)
            {
                numbers = new BingoNumber[_hori];
                numbers2 = new BingoNumber[_hori];
                for (int i = 0; i < _hori; i++)
                {
                    numbers[i] = shape[i, i];
                    numbers2[i] = shape[_hori - 1 - i, i];

                }
                bingoShape.Add(numbers);
                bingoShape.Add(numbers2);
            }


            // One array is added per i (a line), then one per j (a column); on a 5x5 card
            // bingoShape ends with 1 + 2 + 5 + 5 = 13 entries.
            for (int i = 0; i < _hori; i++)
            {
                numbers = new BingoNumber[_vert ];
                for (int j = 0; j < _vert; j++)
                {
                    numbers[j] = shape[i, j];                  

                }
                bingoShape.Add(numbers);
            }

            for (int i = 0; i < _vert; i++)
            {
                numbers = new BingoNumber[_hori];
                for (int j = 0; j < _hori; j++)
                {
                    numbers[j] = shape[j, i];

                }
                bingoShape.Add(numbers);
            }



        }

        //获取所有已凑成BINGO的连线
        public List<BingoNumber[]> GetShapeBingo()
        {
            List<BingoNumber[]> result = new List<BingoNumber[]>();

            for (int i = 0; i < bingoShape.Count; i++)
            {
                bool isBingo = true;
                // A line counts as bingo only when every cell in it is selected; the first
                // unselected cell ends the check.
                foreach (var item in bingoShape[i])
                {
                    if (item.isSelect == false)
                    {
                        isBingo = false;
                        break;
                    }

                }

                if (isBingo)
                {
                    result.Add(bingoShape[i]);
                }
            }

            return result;

        }

        //清楚所有选中状态
        public void ClearnState(bool state=false)
        {
            // The default of false clears every mark; passing true marks the whole card.
            for (int i = 0; i < _hori; i++)
            {
                for (int j = 0; j < _vert; j++)
                {
                    shape[i, j].isSelect = state; 
                }
            }
        }
        //按号码设置选中状态
        public void SetShapeState(List<int> numbers)
        {
            for (int i = 0; i < _hori; i++)
            {
                for (int j = 0; j < _vert; j++)
                {
                    // This only adds marks: cells whose number is absent keep their current state,
                    // so call ClearnState first to get an exact match.
                    if( numbers.IndexOf( shape[i, j].number)!=-1)
                    {
                        shape[i, j].isSelect = true;
                    }
                  
                }
            }
        }


        public void CreateKeyAndNoKeyNumber()
        {
            //清楚key
            keyNumber.Clear();
            dontkeyNumber.Clear();
            keyToDontKeyMap.Clear();

            // numberIndex has five entries, one per line, so the loops below need _hori to be no
            // greater than five.
            int[] numberIndex = GetKeytNumberIndex();
            keyNumber.Add(shape[0, _vert - 1]);
            keyToDontKeyMap.Add(shape[0, _vert - 1], GetDontKey(0, _vert - 1));

            for (int i = 0; i < _hori; i++)
            {
                for (int j = 0; j < _vert; j++)
                {
                    // 左上角 为game key不需要在校验
                    if (i == 0 && j == _vert - 1)
                    {
                        continue;
                    }

                    if (j == numberIndex[i])
                    {
                        keyNumber.Add(shape[i, j]);
                        keyToDontKeyMap.Add(shape[i, j], GetDontKey(i, j));
                    }
                    else
                    {
                        dontkeyNumber.Add(shape[i, j]);
                    }
                }
            }
        }

        private int[] GetKeytNumberIndex()
        {
            int[] retrunValue = new int[5];
            //首列为左上角
            retrunValue[0] = 0;
            List<int> nums = new List<int>();
            for (int i = 1; i < 5; i++)
            {
                nums.Add(i);
            }
            //第三列 不能为第三行数据
            retrunValue[2] = nums[Random.Range(0, nums.Count)];
            // Random.Range with ints excludes its upper bound, so each draw is a valid list index;
            // redrawing until the value is not 2 leaves 1, 3 or 4.
            while (retrunValue[2] == 2)
            {
                retrunValue[2] = nums[Random.Range(0, nums.Count)];
            }
            nums.Remove(retrunValue[2]);
            //随机赋于余下列
            for (int i = 1; i < 5; i++)
            {
                if (i == 2)
                {
                    continue;
                }
                retrunValue[i] = nums[Random.Range(0, nums.Count)];
                nums.Remove(retrunValue[i]);

            }
            return retrunValue;
        }
        private List<List<BingoNumber>> GetDontKey(int hori, int vert)
        {
            // For cell [hori, vert] on a 5x5 card, the first list holds the four other cells with
            // the same second index, and the second list holds the four other cells with the same
            // first index.
            List<List<BingoNumber>> re = new List<List<BingoNumber>>();
            List<BingoNumber> temp = new List<BingoNumber>();

            for (int i = 0; i < _hori; i++)
            {
                if(i!= hori)
                {
                    temp.Add(shape[i,vert]);
                }
            }

            re.Add(temp);
            temp = new List<BingoNumber>();

            for (int i = 0; i < _vert; i++)
            {
                if (i != vert)
                {
                    temp.Add(shape[hori, i]);
                }
            }
            re.Add(temp);


            return re;
        }

    }

}
