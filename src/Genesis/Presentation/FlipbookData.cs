/*
 * Collects a frame list, optionally loading numbered textures from Resources, and registers itself
 * with a FlipbookAnimationManager during Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Genesis.Presentation {
public class FlipbookData : MonoBehaviour
{
	public FlipbookAnimationManager Manager;
	public List<Texture2D> Frames;
	public string ResourcePath;
	public string FormatString;
	public int NumberOfImagesToLoad = 0;
	public bool IndexStartsAt1 = false;
	public string AnimationName;
	
	public bool LoadFromResources = false;
	public bool LoopAsDefault;
	public bool SharedMovie;
	
	// Use this for initialization
	void Awake ()
	{
		if(NumberOfImagesToLoad > 0)
		{
			for(int i = 0; i < NumberOfImagesToLoad; ++i)
			{
				// With IndexStartsAt1 and 3 images, indices 1, 2 and 3 are loaded instead of 0, 1
				// and 2.
				int nIndex = (IndexStartsAt1)?(i+1):(i);
				LoadImage(nIndex);
			}
		}
		
		if(null != Manager)
		{
			Manager.RegisterAnimation(this);
		}
	}
	
	private string GetResourceString(int nIndex)
	{
		// The index fills the format's {0} placeholder; for example "Anim/" + "f{0:D3}" with 7
		// gives "Anim/f007".
		string szFormattedFileString = string.Format(ResourcePath+FormatString, nIndex);
		return szFormattedFileString;
	}
	
	private void LoadImage(int nIndex)
	{
		if(null == Frames)
		{
			Frames = new List<Texture2D>();
		}

		Texture2D oLoadedTex = Resources.Load(GetResourceString(nIndex)) as Texture2D;
		Frames.Add(oLoadedTex);
	}
}
}
