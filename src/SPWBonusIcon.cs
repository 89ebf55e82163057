/*
 * Shows a bonus icon at a reel grid position and animates it to one of several target spots.
 * setIcon places it at (posX[reel], posY[pos]) with oriScale, sets the sprite and starts the move.
 * Update then lerps position and scale by the seconds elapsed, snapping to the target once 0.95 s
 * have passed. endFG hides the icon and stops any move.
 */
using UnityEngine;

public class SPWBonusIcon : MonoBehaviour {
	[SerializeField]
	UISprite mySpr;
	[SerializeField]
	string[] sprName;
	[SerializeField]
	float[] posX;
	[SerializeField]
	float[] posY;
	[SerializeField]
	Vector3[] targetPos;
	Vector3 oriPos = new Vector3(0,0,0);
	[SerializeField]
	Vector3 oriScale;
	[SerializeField]
	Vector3 targetScale;
	int targetId;

	bool IsMoving = false;
	float startTime;
	float t;


	void Update()
	{
		if(IsMoving)
		{
			t = Time.time - startTime; 
			transform.localPosition = Vector3.Lerp(oriPos, targetPos[targetId], t );
			transform.localScale = Vector3.Lerp(oriScale, targetScale, t );
			if(t >= 0.95f)
			{
				transform.localPosition = targetPos[targetId];
				transform.localScale = targetScale;
				IsMoving = false;
			}
		}
	}

	public void setIcon(int spr, int reel, int pos, int target)
	{
		oriPos.x = posX[reel];
		oriPos.y = posY[pos];
		targetId = target;
		transform.localScale = oriScale;
		transform.localPosition = oriPos;
		mySpr.spriteName = sprName[spr];
		startTime = Time.time;
		IsMoving = true;
		mySpr.enabled = true;
	}

	public void endFG()
	{
		mySpr.enabled = false;
		IsMoving = false;
	}
}
