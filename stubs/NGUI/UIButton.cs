// Stand-in for NGUI 2.x UIButtonColor and UIButton: hover/press colours tweened onto the target widget, and
// isEnabled kept on the collider (or on the button itself when it has none). Input is plain, so OnHover/OnPress
// come only from callers.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	protected Color mColor;
	protected bool mStarted = false;
	protected bool mHighlighted = false;

	public Color defaultColor
	{
		get { this.Init(); return this.mColor; }
		set { this.Init(); this.mColor = value; }
	}

	protected void Init()
	{
		if (this.mStarted) return;
		this.mStarted = true;
		if (this.tweenTarget == null) this.tweenTarget = this.gameObject;
		UIWidget widget = this.tweenTarget.GetComponent<UIWidget>();
		// Without a widget the default here is white and the button stays enabled; NGUI's
		// UIButtonColor would take a renderer's material colour or a Light's colour, or else log a
		// warning and disable itself.
		this.mColor = widget != null ? widget.color : Color.white;
	}

	protected virtual void Start()
	{
		this.Init();
	}

	protected virtual void OnEnable()
	{
		if (this.mStarted && this.mHighlighted)
			this.OnHover(false);
	}

	protected virtual void OnDisable()
	{
		if (this.mStarted && this.tweenTarget != null)
		{
			TweenColor tc = this.tweenTarget.GetComponent<TweenColor>();
			if (tc != null)
			{
				tc.color = this.mColor;
				tc.enabled = false;
			}
		}
	}

	public virtual void OnHover(bool isOver)
	{
		if (!this.enabled) return;
		this.Init();
		if (this.tweenTarget != null) TweenColor.Begin(this.tweenTarget, this.duration, isOver ? this.hover : this.mColor);
		this.mHighlighted = isOver;
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!this.enabled) return;
		this.Init();
		if (this.tweenTarget != null) TweenColor.Begin(this.tweenTarget, this.duration, isPressed ? this.pressed : (this.mHighlighted ? this.hover : this.mColor));
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider col = this.GetComponent<Collider>();
			// With no collider this stub keeps its own flag, true at start; NGUI's UIButton
			// reports false when there is no collider and ignores the setter.
			return col != null ? col.enabled : this.mEnabled;
		}
		set
		{
			Collider col = this.GetComponent<Collider>();
			if (col != null)
			{
				if (col.enabled == value) return;
				col.enabled = value;
			}
			else
			{
				if (this.mEnabled == value) return;
				this.mEnabled = value;
			}
			this.UpdateColor(value, false);
		}
	}

	protected override void OnEnable()
	{
		if (this.isEnabled) base.OnEnable();
		else this.UpdateColor(false, true);
	}

	public override void OnHover(bool isOver)
	{
		if (this.isEnabled) base.OnHover(isOver);
	}

	public override void OnPress(bool isPressed)
	{
		if (this.isEnabled) base.OnPress(isPressed);
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		this.Init();
		if (this.tweenTarget == null) return;
		Color c = shouldBeEnabled ? this.defaultColor : this.disabledColor;
		TweenColor tc = TweenColor.Begin(this.tweenTarget, immediate ? 0f : 0.15f, c);
		if (immediate)
		{
			tc.color = c;
			tc.enabled = false;
		}
	}
}
