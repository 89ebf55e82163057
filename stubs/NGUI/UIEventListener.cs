// Stand-in for NGUI 2.x UIEventListener: turns the OnClick/OnHover messages an object receives into delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onHover;

	void OnClick() { if (this.onClick != null) this.onClick(this.gameObject); }
	void OnHover(bool isOver) { if (this.onHover != null) this.onHover(this.gameObject, isOver); }

	// The listener on go, added if it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
