/*
 * Keeps symbol instances grouped by symbol id, hands them out and takes them back. FillSymbolPool
 * destroys existing instances and creates InitialAmount new ones per group from PrefabList.
 * GetSymbolObject takes the first pooled instance or, when a group is empty, instantiates a new
 * one. ReleaseSymbol parents a symbol back under the pool, creating a group for an id it has not
 * seen. PrefabList must have built its dictionary in its Awake before any instantiation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
    /// <summary>
    /// This class is a pool of symbol instances.
    /// </summary>
    public class SymbolPool : MonoBehaviour
    {
        /// <summary>
        /// One group per SymbolId; InitialAmount is read only by FillSymbolPool.
        /// </summary>
        [Serializable]
        public class SymbolPoolItem
        {
            public string SymbolId;
            public int InitialAmount;
            public List<Symbol> Symbols;
        }

        public SymbolList PrefabList;
        public List<SymbolPoolItem> SymbolPoolItems;

        /// <summary>
        /// Returns null for an id with no group; an empty group never makes this fail, because a
        /// fresh instance is made instead.
        /// </summary>
        public Symbol GetSymbolObject(string sSymId)
        {
            Symbol oSymbol = null;

            SymbolPoolItem poolItem = SymbolPoolItems.Find(item => item.SymbolId == sSymId);
            if (poolItem != null)
            {
                // there is an item in pool
                if (poolItem.Symbols.Count > 0)
                {
                    oSymbol = poolItem.Symbols[0];
                    // Detaching moves the symbol to the scene root; it is removed from the list
                    // only after it has been detached and activated.
                    oSymbol.transform.parent = null;
                    oSymbol.gameObject.SetActive(true);
                    poolItem.Symbols.RemoveAt(0);
                }
                else
                {
                    // pool is empty, instantiate a new instance
                    Symbol prefab = PrefabList.GetSymbol(poolItem.SymbolId);
                    oSymbol = UnityEngine.Object.Instantiate(prefab) as Symbol;
                    if (null == oSymbol)
                    {
                        return null;
                    }
                    oSymbol.gameObject.SetActive(true);
                }
            }

            return oSymbol;
        }

        /// <summary>
        /// The group is matched by the symbol's SymbolName, so that name has to equal the SymbolId
        /// used in GetSymbolObject. The symbol is neither deactivated nor Reset here.
        /// </summary>
        public void ReleaseSymbol(Symbol sym)
        {
            string key = sym.SymbolName;

            SymbolPoolItem poolItem = SymbolPoolItems.Find(item => key == item.SymbolId);
            if (poolItem == null)
            {
                poolItem = new SymbolPoolItem
                {
                    SymbolId = key,
                    Symbols = new List<Symbol>()
                };

                SymbolPoolItems.Add(poolItem);
            }

            // Parenting keeps the world position, so the local position is zeroed afterwards to
            // place the symbol at the pool's origin.
            sym.transform.parent = transform;
            sym.transform.localPosition = Vector3.zero;

            poolItem.Symbols.Add(sym);
        }

        public void FillSymbolPool()
        {
            // Clearing first keeps a refill from adding to old instances; the groups themselves
            // are kept.
            ClearSymbolInstances();

            foreach (var item in SymbolPoolItems)
            {
                List<Symbol> symbols = item.Symbols;
                // create new instance
                for (int i = 0; i < item.InitialAmount; i++)
                {
                    Symbol prefab = PrefabList.GetSymbol(item.SymbolId);

                    Symbol oSymbol = UnityEngine.Object.Instantiate(prefab) as Symbol;

                    // A failed instantiation is skipped, so that group ends up with fewer than
                    // InitialAmount instances.
                    if (null == oSymbol)
                    {
                        continue;
                    }

                    // always parent under the pool item
                    // this will become the parent when back in the pool
                    oSymbol.transform.parent = transform;
                    oSymbol.transform.localPosition = Vector3.zero;
                    // Each new instance is put in its resting state before it is stored.
                    oSymbol.Reset();
                    symbols.Add(oSymbol);
                }
            }
        }

        public void ClearSymbolPool()
        {
            ClearSymbolInstances();

            // After this every id lacks a group, so GetSymbolObject returns null until
            // ReleaseSymbol creates groups again.
            SymbolPoolItems.Clear();
        }

        public void ClearSymbolInstances()
        {
            foreach (var item in SymbolPoolItems)
            {
                ClearSymbolInstances(item);
            }
        }

        private void ClearSymbolInstances(SymbolPoolItem symbolPoolItem)
        {
            foreach (var item in symbolPoolItem.Symbols)
            {
                // Unity defers destruction to the end of the frame, but the list is cleared at
                // once, so these objects can no longer be handed out.
                UnityEngine.Object.Destroy(item.gameObject);
            }
            symbolPoolItem.Symbols.Clear();
        }
    }
}
