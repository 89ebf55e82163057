// Stand-in for the Unity engine: UnityEngine.UI (uGUI). Widgets keep their state and fire their events when code
// changes them or the host clicks (EngineLoop's HostInput.Click; a tap's OnClick on a dropdown or a toggle); nothing
// is drawn and no pointer clicks.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract partial class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public Material materialForRendering { get { return this.material; } }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return this.transform as RectTransform ?? this.gameObject.AddComponent<RectTransform>(); } }
		public Canvas canvas { get { return this.GetComponentInParent<Canvas>(); } }
		/// <summary>
		/// Gives null here, unlike Unity, whose graphics fall back to a plain white texture.
		/// </summary>
		public virtual Texture mainTexture { get { return null; } }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		/// <summary>
		/// Sets color at once and ignores the duration and both flags, unlike Unity, which fades
		/// the canvas renderer's colour over the duration and leaves color as it was.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { this.color = targetColor; }
		/// <summary>
		/// Writes the alpha straight into color at once, unlike Unity, which fades only the canvas
		/// renderer's alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = this.color; c.a = alpha; this.color = c; }
	}
	public abstract partial class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }

	public partial class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public float lineSpacing { get; set; } = 1f;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		// Laid-out size of the text: ~0.55em per glyph (tags dropped when rich text is on), 1.2em per line.
		public float preferredWidth
		{
			get
			{
				float w = 0f;
				foreach (string line in this.Plain().Split('\n')) w = Mathf.Max(w, line.Length * this.fontSize * 0.55f);
				return w;
			}
		}
		public float preferredHeight { get { return this.Plain().Split('\n').Length * this.fontSize * 1.2f * this.lineSpacing; } }
		string Plain() { string t = this.text ?? ""; return this.supportRichText ? System.Text.RegularExpressions.Regex.Replace(t, "<[^>]+>", "") : t; }
	}
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public partial class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return this.overrideValue ?? this.sprite; } set { this.overrideValue = value; } }
		Sprite overrideValue;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public float fillAmount { get { return this.fill; } set { this.fill = Mathf.Clamp01(value); } }
		float fill = 1f;
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		/// <summary>
		/// Reads sprite only and gives null without one, unlike Unity, which uses the override
		/// sprite and falls back to the material's texture or a white one.
		/// </summary>
		public override Texture mainTexture { get { return this.sprite != null ? this.sprite.texture : null; } }
		/// <summary>
		/// Copies the sprite's pixel rect size as it is, unlike Unity, which divides it by the
		/// image's pixels per unit.
		/// </summary>
		public void SetNativeSize() { if (this.sprite != null) this.rectTransform.sizeDelta = this.sprite.rect.size; }
	}

	public partial class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public override Texture mainTexture { get { return this.texture; } }
		public void SetNativeSize() { if (this.texture != null) this.rectTransform.sizeDelta = new Vector2(this.texture.width, this.texture.height); }
	}

	public partial class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public virtual bool IsInteractable() { return this.interactable && this.isActiveAndEnabled; }
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(this.gameObject); }
	}

	public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public partial class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return this.m_OnClick; } set { this.m_OnClick = value; } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Hosting.HostInput.Click(this); }
		public virtual void OnSubmit(BaseEventData eventData) { Hosting.HostInput.Click(this); }
	}

	public partial class Toggle : Selectable
	{
		[Serializable] public partial class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn { get { return this.on; } set { if (this.on == value) return; this.on = value; this.onValueChanged.Invoke(value); } }
		// The host's tap (the Player's OnClick) is the pointer's click: it switches the toggle.
		void OnClick() { if (this.IsInteractable()) this.isOn = !this.isOn; }
	}

	public partial class Slider : Selectable
	{
		[Serializable] public partial class SliderEvent : UnityEvent<float> { }
		float current;
		/// <summary>
		/// Changing minValue, maxValue or wholeNumbers here leaves value as it was, unlike Unity,
		/// which clamps and rounds the current value again.
		/// </summary>
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float value
		{
			get { return this.current; }
			set
			{
				float v = Mathf.Clamp(value, this.minValue, this.maxValue);
				if (this.wholeNumbers) v = Mathf.Round(v);
				if (v == this.current) return;
				this.current = v;
				this.onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return Mathf.InverseLerp(this.minValue, this.maxValue, this.value); } set { this.value = Mathf.Lerp(this.minValue, this.maxValue, value); } }
	}

	public partial class Scrollbar : Selectable
	{
		[Serializable] public partial class ScrollEvent : UnityEvent<float> { }
		float current;
		public float size { get; set; } = 0.2f;
		/// <summary>
		/// Stored but ignored here; in Unity, a count above 1 makes value snap to that many evenly
		/// spaced steps.
		/// </summary>
		public int numberOfSteps { get; set; }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float value { get { return this.current; } set { float v = Mathf.Clamp01(value); if (v == this.current) return; this.current = v; this.onValueChanged.Invoke(v); } }
	}

	public partial class ScrollRect : UIBehaviour
	{
		[Serializable] public partial class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		public bool inertia { get; set; } = true;
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		Vector2 normalized;
		/// <summary>
		/// Only stores the position and fires the event: content never moves, and velocity and
		/// inertia do nothing, unlike Unity, which derives the position from the content and
		/// viewport bounds.
		/// </summary>
		public Vector2 normalizedPosition { get { return this.normalized; } set { if (value == this.normalized) return; this.normalized = value; this.onValueChanged.Invoke(value); } }
		public float horizontalNormalizedPosition { get { return this.normalized.x; } set { this.normalizedPosition = new Vector2(value, this.normalized.y); } }
		public float verticalNormalizedPosition { get { return this.normalized.y; } set { this.normalizedPosition = new Vector2(this.normalized.x, value); } }
		public void StopMovement() { this.velocity = Vector2.zero; }
	}

	public partial class InputField : Selectable
	{
		[Serializable] public partial class SubmitEvent : UnityEvent<string> { }
		[Serializable] public partial class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public string text { get { return this.value; } set { string v = value ?? ""; if (this.characterLimit > 0 && v.Length > this.characterLimit) v = v.Substring(0, this.characterLimit); if (v == this.value) return; this.value = v; this.onValueChanged.Invoke(v); } }
		public int characterLimit { get; set; }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public bool isFocused { get; private set; }
		public bool readOnly { get; set; }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public void ActivateInputField() { this.isFocused = true; }
		public void DeactivateInputField() { if (this.isFocused) { this.isFocused = false; this.onEndEdit.Invoke(this.value); } }
	}

	public partial class Dropdown : Selectable
	{
		[Serializable] public partial class DropdownEvent : UnityEvent<int> { }
		[Serializable]
		public partial class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			[SerializeField] string m_Text;
			public string text { get { return this.m_Text; } set { this.m_Text = value; } }
			public Sprite image { get; set; }
		}
		[SerializeField] int m_Value;
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public Text captionText { get; set; }
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public int value
		{
			get { return this.m_Value; }
			set
			{
				int v = this.options.Count == 0 ? 0 : Mathf.Clamp(value, 0, this.options.Count - 1);
				if (v == this.m_Value) return;
				this.m_Value = v;
				if (this.captionText != null && v < this.options.Count) this.captionText.text = this.options[v].text;
				this.onValueChanged.Invoke(v);
			}
		}
		/// <summary>
		/// AddOptions and ClearOptions leave the caption as it was, unlike Unity, which refreshes
		/// the shown value after each.
		/// </summary>
		public void AddOptions(List<string> texts) { foreach (string t in texts) this.options.Add(new OptionData(t)); }
		public void AddOptions(List<OptionData> list) { this.options.AddRange(list); }
		public void ClearOptions() { this.options.Clear(); this.m_Value = 0; }
		/// <summary>
		/// With no options the caption keeps its old text, unlike Unity, which sets it empty.
		/// </summary>
		public void RefreshShownValue() { if (this.captionText != null && this.m_Value < this.options.Count) this.captionText.text = this.options[this.m_Value].text; }
		// The caption shows the option the value holds once the dropdown starts, as uGUI's does.
		protected override void Start() { this.RefreshShownValue(); }
		// The host's tap (the Player's OnClick) is the pointer's click: it opens the list, a child "Dropdown List" with a
		// toggle "Item <i>: <text>" for each option, on for the value; a tap on one picks that option and closes the list.
		void OnClick()
		{
			if (!this.IsInteractable() || this.transform.Find("Dropdown List") != null) return;
			GameObject list = new GameObject("Dropdown List");
			list.transform.SetParent(this.transform, false);
			for (int i = 0; i < this.options.Count; i++)
			{
				GameObject item = new GameObject("Item " + i + ": " + this.options[i].text);
				item.transform.SetParent(list.transform, false);
				Toggle toggle = item.AddComponent<Toggle>();
				toggle.isOn = i == this.m_Value;
				int index = i;
				toggle.onValueChanged.AddListener(on => { this.value = index; Destroy(list); });
			}
		}
	}

	public abstract partial class LayoutGroup : UIBehaviour
	{
		/// <summary>
		/// Layout groups only hold their settings here and never arrange any child, unlike Unity.
		/// </summary>
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
	}
	public partial class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Corner startCorner { get; set; }
		public Axis startAxis { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;
	}
	public partial class HorizontalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
	public partial class VerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }

	public partial class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
		public ScaleMode uiScaleMode { get; set; }
		public ScreenMatchMode screenMatchMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
	}
	public partial class GraphicRaycaster : UIBehaviour { }
	public partial class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
	public partial class RectMask2D : UIBehaviour { }
	public partial class ContentSizeFitter : UIBehaviour { }
	public partial class LayoutElement : UIBehaviour { public float preferredWidth { get; set; } = -1f; public float preferredHeight { get; set; } = -1f; }
}

namespace UnityEngine
{
	public partial class RectOffset
	{
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal { get { return this.left + this.right; } }
		public int vertical { get { return this.top + this.bottom; } }
	}
	public partial class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public int fontSize { get; set; }
		/// <summary>
		/// Always true here, unlike Unity, where a font imported as non-dynamic reports false.
		/// </summary>
		public bool dynamic { get { return true; } }
	}
}
