/*
 * Draggable panel that reports its scroll offset to a UIListViewGrid so the grid can cull items.
 * Awake derives the drag axis from the panel's scale and hands the grid the clip size along that
 * axis, and Start records the starting local position. After each relative move, drag-amount
 * change and spring update, Culling measures the offset from that start and passes one axis of it
 * to the grid; moves and spring starts are also forwarded to the owning list view and the arrow
 * component.
 */
namespace EVDALIX.UI
{
	using UnityEngine;

	[AddComponentMenu("EVDALIX/GUI/ListView Draggable Panel")]
	public class UIListViewPanel : UIDraggablePanel
	{
		public enum DragDirection
		{
			Horizontal,
			Vertical,
			Both,
			None,
		};
		private DragDirection dragDirection = DragDirection.None;
		private Vector3 firstPosition = Vector3.zero;
		private Vector3 currentPosition = Vector3.zero;

		public UIBaseListView ListView { get; protected set; }
		public UIListViewGrid ListViewGrid { get; protected set; }
		public UIListViewArrow ListViewArrow { get; protected set; }
		public Vector3 CurrentPosition { get { return currentPosition; } }
		public Vector3 Debug = Vector3.zero;

		protected override void Awake()
		{
			base.Awake();

			dragDirection = DragDirection.None;
			// An axis whose scale component is exactly 1 counts as draggable; both axes together
			// give Both, which skips SetClip.
			if (scale.x == 1f)
				dragDirection = DragDirection.Horizontal;
			if (scale.y == 1f)
				dragDirection = dragDirection == DragDirection.None ? DragDirection.Vertical : DragDirection.Both;

			if (dragDirection == DragDirection.Horizontal || dragDirection == DragDirection.Vertical)
			{
				ListViewGrid = gameObject.GetComponentInChildren<UIListViewGrid>();
				if (ListViewGrid != null)
				{
					ListViewGrid.SetClip(dragDirection == DragDirection.Horizontal ? mPanel.clipRange.z : 0, dragDirection == DragDirection.Vertical ? mPanel.clipRange.w : 0);
				}
			}

			ListView = GetComponentInParent<UIBaseListView>();
			ListViewArrow = GetComponent<UIListViewArrow>();
		}

		protected override void Start()
		{
			base.Start();

			if (ListView != null)
				ListView.OnStartPanel();

			firstPosition = transform.localPosition;
			Culling();
		}

		public override void ResetPosition()
		{
			base.ResetPosition();

			currentPosition = Vector3.zero;
		}

		public override void MoveRelative(Vector3 relative)
		{
			Debug = relative;

			base.MoveRelative(relative);

			if (ListView != null)
				ListView.OnMoveRelative(relative);

			if (ListViewArrow != null)
				ListViewArrow.OnMoveRelative(relative);

			Culling();
		}

		public override void SetDragAmount(float x, float y, bool updateScrollbars)
		{
			base.SetDragAmount(x, y, updateScrollbars);

			Culling();
		}

		public override void OnStartSpring(SpringPanel springPanel)
		{
			base.OnStartSpring(springPanel);

			if (ListViewGrid == null)
				return;

			if (!ListViewGrid.isActiveAndEnabled)
				return;

			if (springPanel == null)
				return;

			// The spring finish callback is taken from ListView only when it is set.
			springPanel.onUpdate = Culling;
			if (ListView != null)
			{
				springPanel.onFinished = ListView.OnFinishSpring;

				ListView.OnStartSpring(springPanel);
			}
		}

		/// <summary>
		/// Does nothing while the grid is missing or inactive. The horizontal offset is inverted so
		/// dragging content left counts up: with firstPosition.x 0 and localPosition.x -150 the
		/// grid gets 150. Every direction other than Horizontal, Both included, uses the y offset.
		/// </summary>
		protected void Culling()
		{
			if (ListViewGrid == null)
				return;

			if (!ListViewGrid.isActiveAndEnabled)
				return;

			if (dragDirection == DragDirection.Horizontal)
			{ currentPosition = firstPosition - transform.localPosition; }
			else
			{ currentPosition = transform.localPosition - firstPosition; }

			if (dragDirection == DragDirection.Horizontal)
				ListViewGrid.Culling(currentPosition.x);
			else
				ListViewGrid.Culling(currentPosition.y);
		}
	}
}
