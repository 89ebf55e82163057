// Stand-in for the Unity engine: UnityEngine.EventSystems (event data and handler interfaces; no input device sends events).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// No input module exists, so nothing raises pointer or submit events on its own.
	/// </summary>
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public abstract partial class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return this.isActiveAndEnabled; }
	}

	public partial class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { this.currentInputModule = null; }
		public object currentInputModule { get; private set; }
		public GameObject selectedObject { get; set; }
		public bool used { get; private set; }
		public void Use() { this.used = true; }
		public void Reset() { this.used = false; }
	}

	public partial class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerEnter { get; set; }
		public bool dragging { get; set; }
	}

	public partial class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 10;
		public bool alreadySelecting { get { return false; } }
		protected override void OnEnable() { if (current == null) current = this; }
		protected override void OnDisable() { if (current == this) current = null; }
		/// <summary>
		/// Only stores the object, unlike Unity, which also sends deselect and select events.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { this.currentSelectedGameObject = selected; }
		/// <summary>
		/// Always false, unlike Unity, which asks the current input module.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
