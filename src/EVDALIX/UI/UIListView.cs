namespace EVDALIX.UI
{
    using UnityEngine;

	/// <summary>
	/// Typed list view that creates items from a prefab under the grid, removes them, and tracks
	/// one selected item.
	/// </summary>
	public class UIListView<T> : UIBaseListView where T : UIListViewItem
	{
		public T SelectedItem { get; set; }

		/// <summary>
		/// Reached by UIListViewItem.Event through SendMessage("OnSelectItem", item); marks the
		/// chosen item selected and every other item deselected.
		/// </summary>
		protected virtual void OnSelectItem(T selected)
		{
			SelectedItem = selected;
			foreach (UIListViewItem item in ItemList)
			{
				if (item == selected)
					item.OnSelectItem(true);
				else
					item.OnSelectItem(false);
			}
		}

		public T AddItem(bool update)
		{
			return AddItem(update, null);
		}

		public T AddItem(bool update, GameObject prefab)
		{
			if (prefab == null)
				prefab = itemPrefab;

			GameObject go = NGUITools.AddChild(ListViewGrid.gameObject, prefab);
			if (go == null)
				return null;

			T component = go.GetComponent<T>();
			// A prefab without a T component is destroyed and yields null.
			if (component == null)
			{
				Destroy(go);
				return null;
			}

			ItemList.Add(component);

			if (update)
				Reposition();

			return component;
		}

		public bool RemoveItem(T item, bool update = true)
		{
			if (item == SelectedItem)
				SelectedItem = null;

			if (!ItemList.Remove(item))
				return false;

			DestroyImmediate(item.gameObject);

			if (update)
				Reposition();

			return true;
		}
	}
}
