using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
    /// <summary>
    /// This class is simply a list of symbols. We use this to manage symbols
    /// </summary>
    public class SymbolList : MonoBehaviour
    {
        /// <summary>
        /// Null until Awake, so AddSymbol before then does nothing and GetSymbol returns null.
        /// </summary>
        Dictionary<string, Symbol> m_dictSymbols;
        public void AddSymbol(string sName, Symbol oSymbol)
        {
            if (null == m_dictSymbols)
            {
                return;
            }
            // Unlike Awake, a repeated name here replaces the earlier entry.
            if (m_dictSymbols.ContainsKey(sName))
            {
                m_dictSymbols[sName] = oSymbol;
            }
            else
            {
                m_dictSymbols.Add(sName, oSymbol);
            }
        }

        public void Awake()

        {
            m_dictSymbols = new Dictionary<string, Symbol>();
            // The true argument includes inactive children, so hidden prefabs are indexed too.
            Symbol[] aoSymbols = gameObject.GetComponentsInChildren<Symbol>(true);
            if (aoSymbols != null)
            {
                foreach (Symbol oSymbol in aoSymbols)
                {
                    string sName = oSymbol.SymbolName;
                    // Add throws on a duplicate or null SymbolName, stopping the rest of the
                    // indexing.
                    m_dictSymbols.Add(sName, oSymbol);
                }
            }
        }

        public void Start()
        {
            // Runs after Awake has indexed everything: every direct child is hidden so the prefabs
            // stay templates, while the list object itself stays active.
            Transform[] oTransforms = GetComponentsInChildren<Transform>(true);
            foreach (Transform oTransform in oTransforms)
            {
                if ((null != oTransform) &&
                    (null != oTransform.gameObject) &&
                    (transform == oTransform.parent))
                {
                    oTransform.gameObject.SetActive(false);
                }
            }
        }

        //Return symbol from our dictionary
        public Symbol GetSymbol(string sName)
        {
            if ((null == m_dictSymbols) ||
                (false == m_dictSymbols.ContainsKey(sName)))
            {
                return null;
            }

            return m_dictSymbols[sName];
        }
    }
}
