/*
 * On each enable, hides every character and shows one chosen at random; the integer Random.Range
 * excludes its upper bound, so any index from 0 to Length-1 can come up.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B002/Random Active Character")]
	public class B002RandomActiveCharacter : UIBaseWidget
	{
		/* < Serialize Field > */
		[SerializeField]
		protected GameObject [] character;
		/* ------------------ */
		
		
		#region MonoBehaviour Event
		protected virtual void OnEnable()
		{
			for(int count = 0; count < character.Length; count++)
			{
				CommonTools.SetActive(character[count], false);
			}
			
			CommonTools.SetActive(character[Random.Range(0, character.Length)], true);
		}
		#endregion // MonoBehaviour Event
	}
}
