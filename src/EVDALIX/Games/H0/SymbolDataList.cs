using UnityEngine;

// 영웅 X
namespace EVDALIX.Games.H0
{
	// @class
	[System.Serializable]
	public class SymbolDataList
	{
		/// <summary>
		/// Entries are looked up by SlotDataPool by type and symbol id.
		/// </summary>
		public SymbolData[] list;
	}

	// @class
	[System.Serializable]
	public class SymbolData
	{
		// 심볼 스크립트
		[SerializeField]
		public Symbol symbol;
		// 심볼 이미지
		[SerializeField]
		public Sprite sprite;
	}
}
