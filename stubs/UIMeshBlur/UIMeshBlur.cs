// Stand-in for the NGUI add-on UIMeshBlur (motion blur of a spinning symbol): keeps the Blur switch; nothing is drawn.
using UnityEngine;

public class UIMeshBlur : MonoBehaviour
{
	[SerializeField] bool blur;

	/// <summary>Whether the symbol is drawn blurred (while its reel spins).</summary>
	public bool Blur
	{
		get { return this.blur; }
		set { this.blur = value; }
	}
}
