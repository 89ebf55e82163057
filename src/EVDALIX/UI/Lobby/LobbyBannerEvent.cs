/*
 * Shows a row of event banners for every event that has a lobby banner image and slides a camera
 * across them automatically. Awake counts those events, clears old banners and indicator icons,
 * then builds one long icon plus one dot per remaining banner under the camera's Scroll/Icon
 * child. It places one banner prefab per event, every cellWidth units along x. MoveViewCamera then
 * reschedules itself every moveDelay seconds, tweening the camera one moveLength step and turning
 * back at either end. RepositionScrollIcon runs before each tween, so the long icon marks the page
 * the camera is moving to.
 */
using UnityEngine;

namespace EVDALIX.UI.Lobby
{
	public sealed class LobbyBannerEvent : UIListView<LobbyBannerListViewItem>
	{
		[SerializeField]
		private GameObject listRootPrefab;

		[SerializeField]
		private int defaultItemCount = 3;

		[SerializeField]
		private string defaultPrefab				= string.Empty;

		[SerializeField]
		private string longIcon						= string.Empty;

		[SerializeField]
		private string pointIcon					= string.Empty;

		[SerializeField]
		private float moveDelay						= 3f;

		[SerializeField]
		private float moveSpeed						= 1f;

		/// <summary>
		/// Horizontal spacing between banner instances in the container's local space.
		/// </summary>
		[SerializeField]
		private int  cellWidth;

		[SerializeField]
		private Camera viewCamera;

		bool bannerDirectionRight						= true;
		/// <summary>
		/// Camera x distance for one banner page; dividing the camera x by it gives the index of
		/// the current page.
		/// </summary>
		float moveLength								= 1.405f;
		float iconWidth									= 2.5f;
		float iconScale									= 0.1f;
		/// <summary>
		/// Gap between indicator icons in RepositionScrollIcon.
		/// </summary>
		float interval									= 0.12f;

		GameObject bannerScrollIcon;
		GameObject[] bannerScrollBall;
		GameObject   parentObject;
		
		/// <summary>
		/// Looks up its container, content root and camera by scene object name. It also resets the
		/// camera x to 0, so the carousel always restarts at the first banner.
		/// </summary>
		protected override void Awake() 
		{
			base.Awake();

			listRootPrefab = UnityEngine.GameObject.Find ("ListBannerContainer");
			parentObject = UnityEngine.GameObject.Find ("Contents");
			GameObject viewcameraobject = UnityEngine.GameObject.Find ("ViewCamera");
			viewCamera = viewcameraobject.GetComponent<Camera>();
			viewCamera.transform.localPosition = new Vector3 (0, viewCamera.transform.localPosition.y, viewCamera.transform.localPosition.z);
			Transform findscroll = viewcameraobject.transform.Find ("Scroll").Find ("Icon");

			defaultItemCount = 0;
			bannerDirectionRight						= true;
			
			// Stops any pending auto-move before the timer is restarted at the end of Awake, so
			// only one schedule runs.
			CancelInvoke ("MoveViewCamera");

			foreach(EVDALIX.DataPool.EventData data in Singleton<EVDALIX.DataPool.EventInfo>.Instance.EventDatas.Values)
			{
				if(data.LobbyBannerImage != null)
				{
					defaultItemCount++;
				}
			}
			for (int i = 0; i < listRootPrefab.transform.childCount; i++) 
			{
				Destroy (listRootPrefab.transform.GetChild (i).gameObject);
			}
			for (int i = 0; i < findscroll.childCount; i++) 
			{
				Destroy (findscroll.GetChild (i).gameObject);
			}

			// There is one dot fewer than the number of banners, because the long icon stands in
			// for the current page.
			if(defaultItemCount > 0)
			{
				bannerScrollBall							= new GameObject[defaultItemCount - 1];
			}
			else
			{
				bannerScrollBall							= new GameObject[0];
			}

			bannerScrollIcon							= LoadObject ((UnityEngine.Resources.Load (longIcon) as GameObject), findscroll, new Vector3 (iconWidth,0,0), new Vector3 (0.233f, 0.078f, 0));

			for(int i=0; i< bannerScrollBall.Length; i++)
			{
				bannerScrollBall[i]						= LoadObject ((UnityEngine.Resources.Load (pointIcon) as GameObject), findscroll, new Vector3 (i*iconWidth,0,0), new Vector3 (0.09f, 0.078f, 0) );
			}

			int index = 0;
			foreach(EVDALIX.DataPool.EventData data in Singleton<EVDALIX.DataPool.EventInfo>.Instance.EventDatas.Values)
			{
				if(data.LobbyBannerImage == null)
				{
					continue;
				}
				// With cellWidth 600, for example, banners sit at x = 59, 659, 1259. The y and z
				// values are fixed offsets in the container.
				GameObject gobject						=  LoadObject ((UnityEngine.Resources.Load (defaultPrefab) as GameObject), listRootPrefab.transform, new Vector3 (index * cellWidth +59f, -1403.6f, 64.9f), Vector3.one);
				LobbyBannerListViewItem item			=  gobject.GetComponent<LobbyBannerListViewItem> ();

				index++;
				if(item != null)
				{
					item.Data							= data;
				}
				if(index >= defaultItemCount)
				{
					break;
				}
			}
			RepositionScrollIcon (viewCamera.transform.localPosition.x);
			Invoke ("MoveViewCamera", moveDelay);
		}
		/// <summary>
		/// Instantiates the prefab under the parent and sets its local position and scale, in that
		/// order, so both are relative to the parent.
		/// </summary>
		private GameObject LoadObject(GameObject prefab, Transform parent, Vector3 position, Vector3 scale)
		{
			GameObject obj								= GameObject.Instantiate (prefab) as GameObject;
			
			obj.transform.parent						= parent;
			obj.transform.localPosition					= position;
			obj.transform.localScale					= scale;
			return obj;
		}
		/// <summary>
		/// Lays out the indicator row centred on 0, with the long icon in the slot of the page at
		/// CameraXPos. Example: 3 banners and interval 0.12 give totalIconLen 0.72 and a start of
		/// -0.36. With curPoint 0, the icon goes to -0.12, the first dot to 0.12 and the second dot
		/// to 0.24. The long icon adds an extra interval of space on both of its sides.
		/// </summary>
		private void RepositionScrollIcon(float CameraXPos)
		{
			float totalIconLen							= (bannerScrollBall.Length * interval) + (interval * 4);
			float basePos								= -(totalIconLen / 2);;
			float colPos								= CameraXPos / moveLength;
			int curPoint								= (int)colPos;
			int ballIndex								= 0;
			float tempoffset							= 0f;
			for(int i=0; i < bannerScrollBall.Length+1; i++)
			{
				if(i == curPoint)
				{
					basePos								+= (interval * 2);
					tempoffset							   = interval;
					bannerScrollIcon.transform.localPosition = new Vector3 (basePos, bannerScrollIcon.transform.localPosition.y,bannerScrollIcon.transform.localPosition.z);
				}
				else
				{
					basePos	+= (interval + tempoffset);
					tempoffset							= 0f;
					bannerScrollBall[ballIndex].transform.localPosition = new Vector3 (basePos, bannerScrollBall[ballIndex].transform.localPosition.y,bannerScrollBall[ballIndex].transform.localPosition.z);
					ballIndex++;
				}
			}
		}

		/// <summary>
		/// Nothing moves with one banner or fewer, or while the Contents object is inactive.
		/// Returning early also ends the self-rescheduling chain.
		/// </summary>
		void MoveViewCamera()
		{
			if (defaultItemCount <= 1) {
								return;
						}
			if (!parentObject.activeSelf) {
								return;
						}
			float minPosX								= 0.1f;
			// With 3 banners and moveLength 1.405, maxPosX is 2.81. The camera turns left there
			// and turns right again once x is at or below 0.1.
			float maxPosX								= (defaultItemCount-1)*moveLength;
			float curPosX								= viewCamera.transform.localPosition.x;

			if (minPosX >= curPosX) {
				bannerDirectionRight					= true;
			}
			else if (maxPosX <= curPosX) 
			{
				bannerDirectionRight					= false;
			}
			float targetX								= moveLength + viewCamera.transform.localPosition.x;
			if(bannerDirectionRight == false)
			{
				targetX									= -moveLength + viewCamera.transform.localPosition.x;
			}
			RepositionScrollIcon (targetX);
			// The third argument is the tween duration, so moveSpeed should stay below moveDelay
			// to let each slide finish before the next one starts.
			LeanTween.moveLocalX (viewCamera.gameObject, targetX, moveSpeed);
			Invoke ("MoveViewCamera", moveDelay);
		}
   }
}
