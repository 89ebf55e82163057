/*
 * While symbols are on the reel, swaps each TextureSymbol to a pooled material with its blur
 * texture, and resets it to its static texture when removed; other symbol types are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Reels.Behaviours
{
    public class SpinMaterialSwap : ReelBehaviour
    {
        bool m_bActive = false;

        public SymbolMaterialPool SymbolMaterials;
        /// <summary>
        /// Must be assigned before a TextureSymbol is added; a symbol name with no entry keeps the
        /// pooled material's texture.
        /// </summary>
        public Dictionary<string, Texture2D> BlurTextures;

        public override void OnInit(IList<Symbol> loSymbols)
        {

        }
        private void ChangeSymbolTexture(Symbol s)
        {
            TextureSymbol ts = s as TextureSymbol;

            if (null == ts)
                return;
            Renderer r = ts.gameObject.GetComponent<Renderer>();
            r.sharedMaterial = SymbolMaterials.GetMaterial(ts.SymbolName);
            if (BlurTextures.ContainsKey(ts.SymbolName))
            {
                // This changes the shared material, so every renderer using it shows the blur
                // texture.
                r.sharedMaterial.mainTexture = BlurTextures[ts.SymbolName];
            }

            if(ts.MaterialUpdated != null)
            {
                ts.MaterialUpdated(ts, System.EventArgs.Empty);
            }
        }



        public override void OnSymbolAdded(Symbol sym)
        {
            ChangeSymbolTexture(sym);
        }

        public override void OnSymbolRemoved(Symbol sym)
        {
            ResetSymbol(sym);
        }

        private void ResetSymbol(Symbol s)
        {
            TextureSymbol ts = s as TextureSymbol;

            if (null == ts)
                return;

            ts.ResetToStaticTexture();
        }
    }
}
