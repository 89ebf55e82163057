/*
 * Keeps reusable pools of instantiated Symbol objects, one pool per SymbolData entry, and a grid
 * of empty anchor objects for placing them. Awake builds the pools, fills most with five inactive
 * symbols under the temp root, then builds the grid. GetSymbol hands out a free symbol, or creates
 * one, and marks it in use. SetFreeSymbol moves it back under the temp root and clears the flag.
 * The grid's size comes from the SlotMachine reel and row counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.F0
{
	public class SlotDataPool : SingletonMonoBehaviour<SlotDataPool>
	{
		[SerializeField] GridLayoutGroup symbolRoot;
		[SerializeField] GameObject symbolTempRoot;

		[SerializeField] SymbolData[] symbolData;
		SymbolPool[] symbolPools;

		/// <summary>
		/// Indexed [row, reel]; SetSymbolRoot fills it and GetSymbolRoot reads it.
		/// </summary>
		GameObject[,] symbolRoots;

		SlotMachine SlotMachine
		{
			get
			{
				return UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		void Awake()
		{
			symbolPools = new SymbolPool[symbolData.Length];
			for (int index = 0; index < symbolData.Length; index++)
			{
				symbolPools[index] = new SymbolPool();
				symbolPools[index].symbols = new List<Symbol>();

				// Pool 10 gets no pre-built symbols: it starts empty and GetSymbol fills it on
				// demand.
				if (index == 10)
				{
					continue;
				}

				for (int i = 0; i < 5; i++)
				{
					CreateSymbol(index);
				}
			}

			// Runs after the pools exist. It dereferences SlotMachine for the reel and row counts,
			// so that layout must already be reachable during Awake.
			SetSymbolRoot();
		}

		void SetSymbolRoot()
		{
			Vector2 cellSize = symbolRoot.cellSize;
			RectTransform rectTransform = symbolRoot.gameObject.transform as RectTransform;
			// Each cell takes an equal share of the root's rect, e.g. a 1000-wide rect over 5
			// reels gives 200-wide cells.
			cellSize.x = rectTransform.rect.width / SlotMachine.ReelCount;
			cellSize.y = rectTransform.rect.height / SlotMachine.RowCount;
			symbolRoot.cellSize = cellSize;

			symbolRoots = new GameObject[SlotMachine.RowCount, SlotMachine.ReelCount];
			for (int reel = 0; reel < SlotMachine.ReelCount; reel++)
			{
				for (int row = 0; row < SlotMachine.RowCount; row++)
				{
					// Created reel by reel, so the anchor for reel 2, row 1 is named Line21 and is
					// added to the grid in that order.
					symbolRoots[row, reel] = new GameObject($"Line{reel}{row}", new Type[] { typeof(RectTransform) });
					symbolRoots[row, reel].transform.SetParent(symbolRoot.gameObject.transform);
					symbolRoots[row, reel].transform.localScale = Vector3.one;
				}
			}
		}

		Symbol CreateSymbol(int index)
		{
			if (index >= symbolPools.Length || index < 0)
			{
				CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "CreateObject index over : " + index);
				return null;
			}

			Symbol obj = Instantiate(symbolData[index].symbol);
			obj.transform.SetParent(symbolTempRoot.transform);
			obj.Use = false;

			symbolPools[index].symbols.Add(obj);

			return obj;
		}

		Symbol FindFreeSymbol(int index)
		{
			// Assumes a valid index, since GetSymbol checks it first. The scan returns the first
			// unused symbol, or null when every symbol in the pool is in use.
			for (int i = 0; i < symbolPools[index].symbols.Count; i++)
			{
				if (symbolPools[index].symbols[i].Use == false)
				{
					return symbolPools[index].symbols[i];
				}
			}

			return null;
		}

		public Symbol GetSymbol(int index)
		{
			if (index >= symbolPools.Length || index < 0)
			{
				CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "GetObject index over : " + index);
				return null;
			}

			Symbol obj = FindFreeSymbol(index);

			// When the pool is exhausted, a new instance is appended, so the pool grows instead of
			// failing; the range check above means CreateSymbol cannot return null here.
			if (obj == null)
			{
				obj = CreateSymbol(index);
			}

			obj.Use = true;
			return obj;
		}

		public void SetFreeSymbol(Symbol symbol)
		{
			if (symbol == null)
			{
				return;
			}

			// Reparenting under the temp root takes the symbol out of its grid cell; it stays in
			// its pool's list and becomes reusable once Use is false.
			symbol.transform.SetParent(symbolTempRoot.transform);
			symbol.Use = false;

			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		public SymbolData GetSymbolData(int index)
		{
			if (index >= symbolData.Length || index < 0)
			{
				CommonTools.LogWarning(System.Reflection.MethodBase.GetCurrentMethod().Name, "Symbol index over : " + index);

				return null;
			}

			return symbolData[index];
		}

		public Transform GetSymbolRoot(int row, int reel)
		{
			// Returns null when the row or reel is at or past the grid size.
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
