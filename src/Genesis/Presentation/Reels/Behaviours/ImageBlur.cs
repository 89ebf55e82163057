/*
 * Gives each added symbol a child "Blur" object that draws the symbol's mesh with a blur material,
 * and destroys it when the symbol is removed. The dictionary maps each symbol GameObject to its
 * blur copy. Spin start and stop only set a flag, and Update shows or hides all copies on the next
 * frame after that flag changes.
 */
using UnityEngine;
using System.Collections.Generic;

using Genesis.Presentation.Symbols;
using Genesis.Presentation.MachineStates;
using Genesis.Presentation.Reels;
using Genesis.Util;

namespace Genesis.Presentation.Reels.Behaviours
{
    public class ImageBlur : ReelBehaviour
    {
        /// <summary>
        /// Key is the symbol GameObject, value its blur child; adding the same symbol twice without
        /// removing it makes Add throw.
        /// </summary>
        Dictionary<GameObject, GameObject> m_dictObjects = new Dictionary<GameObject, GameObject>();

        bool m_bEnabled = false;
        /// <summary>
        /// Visibility last applied to the copies; it lags m_bEnabled until the next Update.
        /// </summary>
        bool m_bLastEnableState = false;

        private const string mc_sBlurMaterial = "Materials/BlurMaterial";

        public Material BlurMaterial;
        public override void OnReelSpinStart()
        {
            m_bEnabled = true;
        }

        public override void OnReelSpinStop()
        {
            m_bEnabled = false;
        }

        public override void OnSymbolAdded(Symbol sym)
        {
            CreateBlur(sym.gameObject);
        }

        public override void OnSymbolRemoved(Symbol sym)
        {
            RemoveBlur(sym.gameObject);
        }


        void RemoveBlur(GameObject obj)
        {
            if(!m_dictObjects.ContainsKey(obj))
                return;

            GameObject oBlurObj = m_dictObjects[obj];
            m_dictObjects.Remove(obj);
            MonoBehaviour.Destroy(oBlurObj);
        }

        void CreateBlur(GameObject obj)
        {
            // Symbols without a MeshFilter in their children get no copy and no dictionary entry,
            // so their later removal is ignored.
            MeshFilter m = obj.GetComponentInChildren<MeshFilter>();
            if (null == m)
                return;

            Mesh oMesh = m.mesh;

            GameObject oBlurObj = new GameObject();
            oBlurObj.name = "Blur";

            oBlurObj.transform.parent = obj.transform;
            // Sits at the symbol's origin, offset by -0.1 on local z.
            oBlurObj.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
			oBlurObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

            m = oBlurObj.AddComponent<MeshFilter>();
            m.mesh = oMesh;

            MeshRenderer r = oBlurObj.AddComponent<MeshRenderer>();
            // The resource is loaded only while no material is set, then cached in BlurMaterial
            // for later symbols.
            Material material = null == BlurMaterial ? (Material)Resources.Load(mc_sBlurMaterial, typeof(Material)) : BlurMaterial;

            if (null == BlurMaterial)
                BlurMaterial = material;
    
            r.sharedMaterial = material;

            MaskableObject m2 = oBlurObj.GetComponent<MaskableObject>();
            if (null == m2)
            {
                oBlurObj.AddComponent<MaskableObject>();
            }
            else
            {
                m2.Reset();
            }

            // The new copy matches the current visibility; Update changes visibility only when the enabled
            // flag flips.
            Rendering.ToggleAllRenderers(oBlurObj, m_bLastEnableState, true);
            m_dictObjects.Add(obj, oBlurObj);

        }

        void Update()
        {
            if (m_bEnabled != m_bLastEnableState)
            {
                foreach(GameObject obj in m_dictObjects.Values)
                {
                    Rendering.ToggleAllRenderers(obj, m_bEnabled, true);
                }

                m_bLastEnableState = m_bEnabled;
            }
        }
    }
}
