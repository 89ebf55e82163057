// Stand-in for NGUI 2.x UIButtonScale: scales the tween target on hover and press (TweenScale).
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;
	bool mHighlighted = false;

	void Start()
	{
		if (this.mStarted) return;
		this.mStarted = true;
		if (this.tweenTarget == null) this.tweenTarget = this.transform;
		this.mScale = this.tweenTarget.localScale;
	}

	void OnEnable() { if (this.mStarted && this.mHighlighted) this.OnHover(false); }

	void OnDisable()
	{
		if (this.mStarted && this.tweenTarget != null)
		{
			TweenScale tc = this.tweenTarget.GetComponent<TweenScale>();
			if (tc != null)
			{
				tc.scale = this.mScale;
				tc.enabled = false;
			}
		}
	}

	void OnPress(bool isPressed)
	{
		if (!this.enabled) return;
		this.Start();
		TweenScale.Begin(this.tweenTarget.gameObject, this.duration, isPressed ? Vector3.Scale(this.mScale, this.pressed) : (this.mHighlighted ? Vector3.Scale(this.mScale, this.hover) : this.mScale));
	}

	void OnHover(bool isOver)
	{
		if (!this.enabled) return;
		this.Start();
		TweenScale.Begin(this.tweenTarget.gameObject, this.duration, isOver ? Vector3.Scale(this.mScale, this.hover) : this.mScale);
		this.mHighlighted = isOver;
	}
}
