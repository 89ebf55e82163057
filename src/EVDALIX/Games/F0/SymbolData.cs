/*
 * Serializable entry linking a Symbol object with its reel sprite and an extra sprite.
 */
using System;
using UnityEngine;

namespace EVDALIX.Games.F0
{
    /// <summary>
    /// 심볼 관리 데이터
    /// </summary>
    [Serializable]
	public class SymbolData 
	{
		[SerializeField]
		public Symbol symbol;

		[SerializeField]
		public Sprite sprite;

		[SerializeField]
		public Sprite extraSprite;
	}
}
