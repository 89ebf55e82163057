/*
 * Base list entry that toggles its hover and selection objects and forwards events to the
 * enclosing UIBaseListView.
 */
namespace EVDALIX.UI
{
	using EVDALIX.Tools;
	using UnityEngine;

	[AddComponentMenu("EVDALIX/GUI/ListView Item")]
	public class UIListViewItem : UIBaseWidget
	{
		#region UnityEditor

		[SerializeField]
		protected GameObject hoverObject = null;
		[SerializeField]
		protected GameObject selectObject = null;

		#endregion

		public UIBaseListView ListView { get; set; }

		protected override void Awake()
		{
			base.Awake();

			ListView = GetComponentInParent<UIBaseListView>();
		}

		/// <summary>
		/// Delivers the named event twice: to the list view's OnEvent and by SendMessage to the
		/// components on its GameObject, so a method named after handler (OnSelectItem on click)
		/// also runs; no receiver is required.
		/// </summary>
		protected void Event(string handler)
		{
			if (ListView == null)
				ListView = GetComponentInParent<UIBaseListView>();

			if (ListView != null)
			{
				ListView.OnEvent(handler, this);
				ListView.gameObject.SendMessage(handler, this, SendMessageOptions.DontRequireReceiver);
			}
		}

		public virtual void OnClick()
		{
			Event("OnSelectItem");
		}

		public virtual void OnSelectItem(bool state)
		{
			CommonTools.SetActive(selectObject, state);
		}

		public virtual void OnHover(bool state)
		{
			CommonTools.SetActive(hoverObject, state);
		}

		public virtual void Refresh()
		{ }
	}
}
