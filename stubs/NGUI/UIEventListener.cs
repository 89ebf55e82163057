// Stand-in for NGUI 2.x UIEventListener: turns the NGUI event messages an object receives into delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void StringDelegate(GameObject go, string text);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public object parameter;

	public VoidDelegate onSubmit;
	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;
	public StringDelegate onInput;
	public KeyCodeDelegate onKey;

	void OnSubmit() { if (this.onSubmit != null) this.onSubmit(this.gameObject); }
	void OnClick() { if (this.onClick != null) this.onClick(this.gameObject); }
	void OnDoubleClick() { if (this.onDoubleClick != null) this.onDoubleClick(this.gameObject); }
	void OnHover(bool isOver) { if (this.onHover != null) this.onHover(this.gameObject, isOver); }
	void OnPress(bool isPressed) { if (this.onPress != null) this.onPress(this.gameObject, isPressed); }
	void OnSelect(bool selected) { if (this.onSelect != null) this.onSelect(this.gameObject, selected); }
	void OnScroll(float delta) { if (this.onScroll != null) this.onScroll(this.gameObject, delta); }
	void OnDrag(Vector2 delta) { if (this.onDrag != null) this.onDrag(this.gameObject, delta); }
	void OnDrop(GameObject go) { if (this.onDrop != null) this.onDrop(this.gameObject, go); }
	void OnInput(string text) { if (this.onInput != null) this.onInput(this.gameObject, text); }
	void OnKey(KeyCode key) { if (this.onKey != null) this.onKey(this.gameObject, key); }

	// The listener on go, added if it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
