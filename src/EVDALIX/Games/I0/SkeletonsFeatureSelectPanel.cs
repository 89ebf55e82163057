/*
 * Resets and fills a row of selection sprites and win labels for the skeletons feature panel.
 */
using UnityEngine;
using EVDALIX;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using GAF.Core;

namespace EVDALIX.Games.I0
{
	public class SkeletonsFeatureSelectPanel : MonoBehaviour 
	{
		[SerializeField]
		private UISprite[] Selections;
		[SerializeField]
		private UILabel[] WinLables;
		[SerializeField]
		private string SelectionSpriteName;
		
		public void ReSet()
		{
			for(int i = 0; i < Selections.Length; i++)
				Selections[i].spriteName = SelectionSpriteName;

			for(int i = 0; i < WinLables.Length; i++)
				WinLables[i].text = string.Empty;
		}
		
		public void SetNumber(string idx, long winNumber)
		{	
			// idx is parsed as an integer label index, so "2" sets WinLables[2]; a non-numeric
			// string throws.
			WinLables[int.Parse(idx)].text = winNumber.ToString();
		}
		
		public void SetIsActive(bool isAvtive)
		{
			this.gameObject.SetActive(isAvtive);
		}
	}
}
