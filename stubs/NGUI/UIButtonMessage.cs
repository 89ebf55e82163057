// Stand-in for NGUI 2.x UIButtonMessage: on its trigger, sends functionName (with this object) to the target
// object, or to it and all its children. An empty functionName sends nothing.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	bool mStarted = false;
	bool mHighlighted = false;

	void Start() { this.mStarted = true; }

	void OnEnable() { if (this.mStarted && this.mHighlighted) this.OnHover(false); }

	void OnHover(bool isOver)
	{
		if (!this.enabled) return;
		if ((isOver && this.trigger == Trigger.OnMouseOver) || (!isOver && this.trigger == Trigger.OnMouseOut)) this.Send();
		this.mHighlighted = isOver;
	}

	void OnPress(bool isPressed)
	{
		if (!this.enabled) return;
		if ((isPressed && this.trigger == Trigger.OnPress) || (!isPressed && this.trigger == Trigger.OnRelease)) this.Send();
	}

	void OnClick()
	{
		if (this.enabled && this.trigger == Trigger.OnClick) this.Send();
	}

	void OnDoubleClick()
	{
		if (this.enabled && this.trigger == Trigger.OnDoubleClick) this.Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(this.functionName)) return;
		if (this.target == null) this.target = this.gameObject;

		if (this.includeChildren)
		{
			foreach (Transform t in this.target.GetComponentsInChildren<Transform>(true))
				t.gameObject.SendMessage(this.functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.target.SendMessage(this.functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
