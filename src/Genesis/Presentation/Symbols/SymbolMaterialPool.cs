/*
 * Keeps one material clone per symbol key, created on first request from DefaultMaterialPrefab, so
 * every TextureSymbol with that key shares and updates the same material. The clones are destroyed
 * in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// Keeps one material instance per symbol
	/// </summary>
	public class SymbolMaterialPool : MonoBehaviour
	{
		public Material DefaultMaterialPrefab;

		private Dictionary<string, Material> m_dictMaterials;

		/// <summary>
		/// The dictionary is created lazily. The first call for a key clones the prefab and later
		/// calls return that same clone; a null key makes the dictionary throw.
		/// </summary>
		public Material GetMaterial(string sSymbol)
		{
			if (null == m_dictMaterials)
			{
				m_dictMaterials = new Dictionary<string, Material>();
			}

			if (!m_dictMaterials.ContainsKey(sSymbol))
			{
				Material oMaterial = Object.Instantiate<Material>(DefaultMaterialPrefab);
				m_dictMaterials.Add(sSymbol, oMaterial);
				return oMaterial;
			}

			return m_dictMaterials[sSymbol];
		}

		private void OnDestroy()
		{
			if (null != m_dictMaterials)
			{
				foreach (KeyValuePair<string, Material> oPair in m_dictMaterials)
				{
					// Only the clones are destroyed; DefaultMaterialPrefab itself is untouched.
					Object.Destroy(oPair.Value);
				}
				m_dictMaterials.Clear();
			}
		}
	}
}
