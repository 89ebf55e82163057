/*
 * Keeps reusable symbol instances for the reels, grouped by reel type and symbol index. It also
 * builds the grid of cell objects that hold them on screen. Awake first creates three instances
 * per configured symbol, parked under the temp root and marked unused, then lays out one cell per
 * row and reel. GetSymbol hands out an unused instance, or creates one when none is free, and
 * marks it used. SetFreeSymbol parks it again so a later GetSymbol can reuse it. Row and reel
 * counts come from the current SlotMachine layout, so that instance must exist before Awake runs.
 */
using EVDALIX.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.H0
{
    public class SlotDataPool : SingletonMonoBehaviour<SlotDataPool>
    {
        [SerializeField] UnityEngine.UI.GridLayoutGroup symbolRoot;
        [SerializeField] GameObject symbolTempRoot;
        /// <summary>
        /// Each entry is one reel type holding prefab data per symbol index; the pools built in
        /// Awake copy this shape exactly.
        /// </summary>
        [SerializeField] SymbolDataList[] symbolDataList;
        /// <summary>
        /// Parallel to symbolDataList: symbolPoolList[type].pools[symbol].symbols lists every
        /// instance created for that prefab, in use or not.
        /// </summary>
        SymbolPoolList[] symbolPoolList;
        /// <summary>
        /// Indexed [row, reel], the same order GetSymbolRoot takes its arguments.
        /// </summary>
        GameObject[,] symbolRoots;

        /// <summary>
        /// Evaluates to null when the shared layout instance is not a SlotMachine, so every use
        /// below depends on that cast succeeding.
        /// </summary>
        private SlotMachine SlotMachine{ get { return EVDALIX.UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }

        private void Awake()
        {
            symbolPoolList = new SymbolPoolList[symbolDataList.Length];
            for (int i = 0; i < symbolPoolList.Length; i++)
            {
                SymbolDataList dataList = symbolDataList[i];
                symbolPoolList[i] = new SymbolPoolList();
                symbolPoolList[i].pools = new SymbolPool[dataList.list.Length];
                for (int j = 0; j < symbolPoolList[i].pools.Length; j++)
                {
                    symbolPoolList[i].pools[j] = new SymbolPool();
                    symbolPoolList[i].pools[j].symbols = new List<Symbol>();
                    // CreateSymbol adds each instance to the pool list itself, so the returned
                    // value is not needed here; a type whose prefab is null gets no instances.
                    for (int k = 0; k < 3; k++)
                    {
                        Symbol symbol = CreateSymbol(i, j);
                    }
                }
            }
            // Runs after the pools are built and reads the row and reel counts from SlotMachine.
            SetSymbolRoot();
        }

        void SetSymbolRoot()
        {
            Vector2 size = symbolRoot.cellSize;
            RectTransform layoutRTF = symbolRoot.gameObject.transform as RectTransform;
            // Cell size is the layout rect split evenly, e.g. a 500x300 rect with 5 reels and 3
            // rows gives 100x100 cells; it is computed on a copy and then written back to cellSize.
            size.x = layoutRTF.rect.width / SlotMachine.ReelCount;
            size.y = layoutRTF.rect.height / SlotMachine.RowCount;
            symbolRoot.cellSize = size;
            symbolRoots = new GameObject[SlotMachine.RowCount, SlotMachine.ReelCount];
            // Cells are appended reel by reel, and by row within each reel, and the layout group
            // places children by that sibling order.
            for (var i = 0; i < SlotMachine.ReelCount; ++i)
            {
                for (var j = 0; j < SlotMachine.RowCount; ++j)
                {
                    // The name puts the reel first, then the row, e.g. reel 2 row 1 gives
                    // "Line21".
                    symbolRoots[j, i] = new GameObject(string.Format("Line{0}{1}", i, j), typeof(RectTransform));
                    symbolRoots[j, i].transform.SetParent(symbolRoot.gameObject.transform);
                    // Resets the scale after reparenting under the layout, so each cell stays at
                    // unit size.
                    symbolRoots[j, i].transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Creates one instance of a symbol prefab and adds it to its pool as unused; returns null
        /// on out-of-range indices or a missing prefab, and then adds nothing.
        /// </summary>
        Symbol CreateSymbol(int type, int symbol)
        {
            if (type >= symbolPoolList.Length || type < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "GetObject index over : " + type);
                return null;
            }

            SymbolPool[] symbols = symbolPoolList[type].pools;

            if (symbol >= symbols.Length || symbol < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "CreateObject index over : " + symbol);
                return null;
            }

            SymbolData[] dataList = symbolDataList[type].list;
            if (dataList[symbol].symbol == null)
            {
                return null;
            }
            Symbol newSymbol = Instantiate(dataList[symbol].symbol);
            newSymbol.transform.SetParent(symbolTempRoot.transform);
            newSymbol.Use = false;
            symbols[symbol].symbols.Add(newSymbol);
            return newSymbol;
        }

        /// <summary>
        /// Linear scan that returns the first instance whose Use flag is false, or null if all are
        /// taken; the symbol index is not range-checked here, and GetSymbol validates it before
        /// calling.
        /// </summary>
        Symbol FindFreeSymbol(int type, int symbol)
        {
            if (type >= symbolPoolList.Length || type < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "GetObject index over : " + type);
                return null;
            }

            SymbolPool[] symbols = symbolPoolList[type].pools;

            for (int i = 0; i < symbols[symbol].symbols.Count; i++)
            {
                if (symbols[symbol].symbols[i].Use)
                {
                    continue;
                }
                return symbols[symbol].symbols[i];
            }
            return null;
        }

        public Symbol GetSymbol(int type, int symbol)
        {
            if (type >= symbolPoolList.Length || type < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "GetObject index over : " + type);
                return null;
            }

            SymbolPool[] symbols = symbolPoolList[type].pools;

            if (symbol >= symbols.Length || symbol < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "GetObject index over : " + symbol);
                return null;
            }

            // Reuse comes first, so the pool only grows when every existing instance of this
            // symbol is in use.
            Symbol newSymbol = FindFreeSymbol(type, symbol);

            if (newSymbol == null)
            {
                newSymbol = CreateSymbol(type, symbol);
            }

            if(newSymbol == null)
            {
                return null;
            }

            // Marking it used keeps FindFreeSymbol from handing the same instance out twice until
            // SetFreeSymbol releases it.
            newSymbol.Use = true;
            return newSymbol;
        }

        /// <summary>
        /// Returns an instance to its pool by moving it back under the temp root and clearing Use;
        /// the instance stays in its pool list, so nothing is destroyed.
        /// </summary>
        public void SetFreeSymbol(Symbol symbol)
        {
            if (symbol == null)
            {
                return;
            }

            symbol.transform.SetParent(symbolTempRoot.transform);
            symbol.Use = false;
            CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
        }

        /// <summary>
        /// Reads the configured data directly rather than a pooled instance, so it works for
        /// symbols whose prefab is null.
        /// </summary>
        public SymbolData GetSymbolData(int type, int symbol)
        {
            if (type >= symbolPoolList.Length || type < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "GetObject index over : " + type);
                return null;
            }

            SymbolData[] symbols = symbolDataList[type].list;

            if (symbol >= symbols.Length || symbol < 0)
            {
                CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "Symbol index over : " + symbol);
                return null;
            }

            return symbols[symbol];
        }

        /// <summary>
        /// Returns the cell transform for a position, or null when row or reel is at or beyond the
        /// layout's count.
        /// </summary>
        public Transform GetSymbolRoot(int row, int reel)
        {
            if (row >= SlotMachine.RowCount)
            {
                return null;
            }

            if (reel >= SlotMachine.ReelCount)
            {
                return null;
            }
            return symbolRoots[row, reel].transform;
        }

    }
}
