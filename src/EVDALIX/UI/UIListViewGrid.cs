namespace EVDALIX.UI
{
	using System.Collections.Generic;
	using EVDALIX.Tools;
	using UnityEngine;

	/// <summary>
	/// The grid of a list view: lays its items out in one row or column of fixed cells and shows only
	/// the items that fall inside the panel's clip as it scrolls.
	/// </summary>
	[AddComponentMenu("EVDALIX/GUI/ListView Grid")]
	public class UIListViewGrid : UIBaseWidget
	{
		#region UnityEditor

		[SerializeField]
		protected float cellWidth = 200f;
		[SerializeField]
		protected float cellHeight = 200f;

		#endregion

		private List<UIListViewItem> itemList = new List<UIListViewItem>();
		private float clipWidth = 0f;
		private float clipHeight = 0f;
		private float position = 0f;

		public List<UIListViewItem> ItemList
		{
			get { return this.itemList; }
		}

		private bool Horizontal
		{
			get { return this.clipWidth > 0f; }
		}

		private UIBaseListView ListView
		{
			get { return GetComponentInParent<UIBaseListView>(); }
		}

		private void Start()
		{
			this.Reposition();

			if (this.ListView != null)
				this.ListView.OnStartGrid();
		}

		/// <summary>
		/// Places item i at i cells along the scroll axis (right when horizontal, down otherwise).
		/// </summary>
		public void Reposition()
		{
			this.itemList.RemoveAll(x => x == null);

			// The list view orders the items first; each then takes the cell of its place.
			if (this.ListView != null)
				this.ListView.OnSort();

			for (int i = 0; i < this.itemList.Count; i++)
			{
				Transform t = this.itemList[i].transform;
				t.localPosition = this.Horizontal ? new Vector3(i * this.cellWidth, 0f, t.localPosition.z) : new Vector3(0f, -i * this.cellHeight, t.localPosition.z);
			}

			this.Culling(this.position);
		}

		public void SetClip(float width, float height)
		{
			this.clipWidth = width;
			this.clipHeight = height;
		}

		/// <summary>
		/// Shows the items whose cell overlaps the clip window scrolled to the given offset; without a
		/// clip every item stays shown.
		/// </summary>
		public void Culling(float position)
		{
			this.position = position;

			float size = this.Horizontal ? this.clipWidth : this.clipHeight;
			float cell = this.Horizontal ? this.cellWidth : this.cellHeight;

			if (size > 0f && cell > 0f)
			{
				for (int i = 0; i < this.itemList.Count; i++)
				{
					float start = i * cell - position;
					bool visible = (start + cell > -size * 0.5f) && (start - cell < size * 0.5f);
					CommonTools.SetActive(this.itemList[i], visible);
				}
			}

			if (this.ListView != null)
			{
				this.ListView.OnCulling();
				this.ListView.OnCulling(position);
			}
		}
	}
}
