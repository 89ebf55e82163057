// Stand-in for NGUI 2.x UIImageButton: swaps the target sprite between normal, hover, pressed and disabled
// sprite names; isEnabled is kept on the collider (or on the button when it has none).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider col = this.GetComponent<Collider>();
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
			this.UpdateImage();
		}
	}

	protected virtual void Awake()
	{
		if (this.target == null) this.target = this.GetComponentInChildren<UISprite>();
	}

	protected virtual void OnEnable()
	{
		this.UpdateImage();
	}

	void UpdateImage()
	{
		if (this.target == null) this.target = this.GetComponentInChildren<UISprite>();
		if (this.target == null) return;
		this.target.spriteName = this.isEnabled ? this.normalSprite : (string.IsNullOrEmpty(this.disabledSprite) ? this.normalSprite : this.disabledSprite);
	}

	public virtual void OnHover(bool isOver)
	{
		if (this.isEnabled && this.target != null)
			this.target.spriteName = isOver ? this.hoverSprite : this.normalSprite;
	}

	public virtual void OnPress(bool pressed)
	{
		if (this.isEnabled && this.target != null)
			this.target.spriteName = pressed ? this.pressedSprite : this.normalSprite;
	}
}
