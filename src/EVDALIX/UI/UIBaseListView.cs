/*
 * Base component for a scrolling list: on Awake it finds the UIListViewGrid and UIListViewPanel
 * among its children and routes the panel's drag-finished callback to itself. Item bookkeeping
 * lives in the grid's ItemList, which Clear, Refresh and Reposition act on, while scrolling and
 * position resets go through the panel. Subclasses override the empty virtual hooks, several of
 * which the panel and items call during start, springing, movement and item events.
 */
namespace EVDALIX.UI
{
	using System.Collections.Generic;
	using UnityEngine;

	public class UIBaseListView : UIBaseWidget
	{
		[SerializeField]
		protected GameObject itemPrefab = null;
		public UIListViewGrid ListViewGrid { get; protected set; }
		public UIListViewPanel ListViewPanel { get; protected set; }

		protected override void Awake()
		{
			base.Awake();

			ListViewGrid = GetComponentInChildren<UIListViewGrid>();
			ListViewPanel = GetComponentInChildren<UIListViewPanel>();

			// Needs a UIListViewPanel child, since the panel is dereferenced here without a check.
			ListViewPanel.onDragFinished = OnDragFinished;
		}

		public List<UIListViewItem> ItemList
		{
			get { return ListViewGrid != null ? ListViewGrid.ItemList : null; }
		}

		/// <summary>
		/// Requires a grid, because ItemList is null without one.
		/// </summary>
		public void Clear(bool update = true)
		{
			foreach (UIListViewItem item in ItemList)
				DestroyImmediate(item.gameObject);
			ItemList.Clear();

			if (update)
				Reposition();
		}

		public void Refresh(bool update)
		{
			foreach (UIListViewItem item in ItemList)
				item.Refresh();

			if (update)
				Reposition();
		}

		public void ResetPosition()
		{
			if (ListViewPanel != null)
				ListViewPanel.ResetPosition();
		}

		public void Reposition()
		{
			if (ListViewGrid != null)
				ListViewGrid.Reposition();
		}

		public void Scroll(float delta)
		{
			if (ListViewPanel != null)
				ListViewPanel.Scroll(delta);
		}

		public virtual void OnStartGrid() { }
		public virtual void OnStartPanel() { }
		public virtual void OnStartSpring(SpringPanel springPanel) { }
		public virtual void OnFinishSpring() { }
		public virtual void OnCulling() { }
		public virtual void OnCulling(float position) { }
		public virtual void OnScroll() { }
		public virtual void OnSort() { }
		public virtual void OnMoveRelative(Vector3 relative) { }
		public virtual void OnDragFinished() { }
		public virtual void OnEvent(string key, UIListViewItem item) { }
	}
}
