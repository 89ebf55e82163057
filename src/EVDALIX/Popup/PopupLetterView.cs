/*
 * Shows one letter or notice in a popup. Create opens the prefab. Initialize then clears the
 * labels and scroll position before SetupData fills them. A notice, whose serial starts with
 * "notice-", is shown from the local data and marked read on its first view. Any other letter is
 * requested from the session service, and the view and delete replies reach this popup through
 * handlers that are registered only while it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupLetterView : PopupBaseLayout<PopupLetterView>
	{
		#region - member fields -

		[SerializeField] private UILabel title;
		[SerializeField] private UILabel contents;
		[SerializeField] private GameObject deleteButton;
		[SerializeField] private UIDraggablePanel scrollView;

		#endregion

				
		
		#region - member variables -

		/// <summary>
		/// Holds the letter being shown. OnViewLetter checks each reply's serial against it, and
		/// OnClickDelete sends its serial.
		/// </summary>
		private LetterData request = new LetterData();

		#endregion
		
		
		
		#region - create -
		
		public static PopupLetterView Create(LetterData data)
		{
			PopupLetterView popup = OnCreate("POPUP.LetterView");

			popup.Initialize(data);			

			return popup;
		}
		
		#endregion

		public void Initialize(LetterData data)
		{
			SetupUI();
			SetupData(data);		
		}		
		
		
		
		#region - setup ui -

		private void SetupUI()
		{
			title.text = string.Empty;
			contents.text = string.Empty;
			scrollView.ResetPosition();
		}
		
		#endregion
		
		
		
		#region - setup data -
		
		private void SetupData(LetterData data)
		{
			request = data;

			// notice
			if (request.Serial.IndexOf("notice-") == 0)
			{
				// Read state is stored in PlayerPrefs under the serial itself, so the unread
				// notice count drops only on the first view.
				if (!request.Read)
				{
					request.Read = true;
					PlayerPrefs.SetInt(request.Serial, 1);
					LetterInfo.Instance.UpdateInfo(request);
					LetterInfo.Instance.UnreadNoticeCount--;
				}			

				title.text = request.Title;
				contents.text = request.SubTitle;
				CommonTools.SetButtonEnable(deleteButton, false);
			}
			// letter
			else
			{
				PopupInventory.Instance.ShowLoading(true);
				// The body arrives later in OnViewLetter, and the labels stay empty until then.
				SingletonNetwork<SessionService>.Instance.Request("/view_letter", "{\"serial\": \"" + data.Serial + "\"}");
				CommonTools.SetButtonEnable(deleteButton, true);
			}
		}
		
		#endregion
		
		
		#region - network -
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			SingletonNetwork<SessionService>.Instance.ActionViewLetter += OnViewLetter;
			SingletonNetwork<SessionService>.Instance.ActionDeleteLetter += OnDeleteLetter;
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();

			SingletonNetwork<SessionService>.Instance.ActionViewLetter -= OnViewLetter;	
			SingletonNetwork<SessionService>.Instance.ActionDeleteLetter -= OnDeleteLetter;			
		}
				
		private void OnViewLetter(object msg)
		{
			PopupInventory.Instance.ShowLoading(false);

			var root = msg as Dictionary<string, object>;
			var info = root["view_letter_info"] as Dictionary<string, object>;

			// A reply for any serial other than the letter shown is ignored and leaves the labels
			// unchanged.
			if(request.Serial != (string)info["serial"])
				return;
			
			title.text = (string)info["title"];
			contents.text = (string)info["contents"];
		}
		
		private void OnDeleteLetter(object msg)
		{
			Close();
		}

		private void OnClickDelete()
		{
			ShowLoading(true);
			CommonTools.SetButtonEnable(deleteButton, false);
			SingletonNetwork<SessionService>.Instance.Request("/delete_letter", "{\"serial\": \"" + request.Serial + "\"}");
		}
		
		#endregion
	}
}
