/*
 * Base behaviour for popups. Opening places the popup on a layer, sets its camera depths, plays a
 * show-then-idle animation and raises ActionOpen. Closing plays the hide animation in a coroutine,
 * then deactivates the object (destroying it when not cached) and raises ActionClose. Enabled
 * popups register with the shared PopupBaseSystem and unregister when disabled, which also hides
 * the loading indicator.
 */
using UnityEngine;
using System;
using System.Collections;

using EVDALIX.ELTATEC;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Popup
{
	[Serializable]
	public class PopupFX
	{
		public Animation target;

		public AnimationClip show;
		public AnimationClip hide;
		public AnimationClip idle;
	}

	public class PopupLayer
	{
		public float depth = 0f;
		public Vector3 position = Vector3.zero;

		public PopupLayer(float depth, Vector3 position)
		{
			this.depth = depth;
			this.position = position;
		}
	}

	public class PopupBase : UIBaseWidget
	{
		[SerializeField] protected PopupFX animationFX = new PopupFX();

		[SerializeField] protected GameObject loadingPrefab;
		[SerializeField] protected Vector3 loadingPosition = new Vector3(0f, 0f, -100f);
		protected GameObject loadingObject;

		/// <summary>
		/// When true, closing only deactivates the object so it can be reopened. When false,
		/// DestroyPopup also destroys it.
		/// </summary>
		[SerializeField] protected bool cachedPopup = true;

		[SerializeField] protected Camera firstCamera;
		[SerializeField] protected Camera secondCamera;
		[SerializeField] protected Camera thirdCamera;
		/// <summary>
		/// Lets OnKeyUpEscape close this popup, which also requires a first camera.
		/// </summary>
		[SerializeField] protected bool keyUpEscape = true;
		[SerializeField] protected bool disableEventSystem = false;

		public Action ActionOpen;
		public Action ActionClose;

		#region - Unity -
		protected override void Awake()
		{
			base.Awake();

			if(firstCamera == null)
			{
				// This fallback matters because without any camera, Open skips layer placement and
				// camera depths.
				firstCamera = this.GetComponentInChildren<Camera>();
			}
		}

		protected virtual void OnEnable()
		{
			// Registration and unregistration happen only in play mode.
			if(Application.isPlaying)
			{
				SingletonNetwork<PopupBaseSystem>.Instance.Register(this);
			}
		}

		protected virtual void OnDisable()
		{
			if(Application.isPlaying)
			{
				this.ShowLoading(false);

				SingletonNetwork<PopupBaseSystem>.Instance.Unregister(this);
			}
		}
		#endregion

		#region - Properity -
		public Camera FirstCamera {
			get { return firstCamera; }
		}
		public Camera SecondCamera {
			get { return secondCamera; }
		}
		public Camera ThirdCamera {
			get { return thirdCamera; }
		}

		public bool DisableEventSystem {
			get { return disableEventSystem; }
			set { disableEventSystem = value; }
		}
		#endregion

		#region - Open -
		public virtual void Open(PopupLayer layer = null, bool showFX = true)
		{
			if(this.closeCoroutine != null)
			{
				// Reopening during the hide animation cancels the pending deactivation and
				// ActionClose.
				this.StopCoroutine(this.closeCoroutine);
				this.closeCoroutine = null;
			}

			if(this.FirstCamera != null)
			{
				if(layer == null)
				{
					layer = SingletonNetwork<PopupBaseSystem>.Instance.NextLayer;
				}

				CommonTools.SetActive(this, true);
				if(layer != null)
				{
					this.gameObject.transform.localPosition = layer.position;
					// The cameras are stacked on the layer depth, so depth 10 gives 10, 11 and 12.
					this.FirstCamera.depth = layer.depth;
					
					if(this.SecondCamera != null)
					{
						this.SecondCamera.depth = layer.depth + 1;
					}
					
					if(this.ThirdCamera != null)
					{
						this.ThirdCamera.depth = layer.depth + 2;
					}

					// Both the popup system and the NGUI cameras are re-sorted after the depths
					// change, so their input order follows the new layering.
					SingletonNetwork<PopupBaseSystem>.Instance.Sort();
					UICamera.Sort();
				}
			}
			else
			{
				CommonTools.SetActive(this, true);
			}

			if(showFX)
			{
				float duration = this.PlayShowingFX();
			}

			if(this.ActionOpen != null)
			{
				this.ActionOpen();
			}
		}
		#endregion

		#region - Close -
		public virtual void Close()
		{
			if(CommonTools.GetActive(this.gameObject))
			{
				// Repeated Close calls while the popup is hiding are ignored.
				if(this.closeCoroutine == null)
				{
					this.closeCoroutine = this.StartCoroutine(this.OnClose());
				}
			}
			else
			{
				// An already inactive popup skips the animation, and ActionClose is not raised.
				this.DestroyPopup();
			}
		}

		private Coroutine closeCoroutine = null;
		private IEnumerator OnClose()
		{
			float duration = this.PlayHidingFX();
			// Even a zero duration yields, so callers can still assign ActionClose right after
			// calling Close.
			yield return new WaitForSeconds(duration);

			// The popup is deactivated before ActionClose runs, so a callback can open another
			// popup while this one is already hidden.
			this.DestroyPopup();
			if(this.ActionClose != null)
			{
				this.ActionClose();
			}

			this.closeCoroutine = null;
		}

		protected void DestroyPopup()
		{
			CommonTools.SetActive(this, false);
			if(!this.cachedPopup)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		#endregion

		#region - Network Loading -
		public void ShowLoading(bool show)
		{
			this.ShowLoading(show, this.loadingPosition);
		}

		public void ShowLoading(bool show, Vector3 position)
		{
			// Nothing is shown while not connected; hiding still works.
			if(show && !Singleton<KLPConnector>.Instance.Connected)
			{
				return;
			}

			if(this.loadingPrefab == null)
			{
				return;
			}

			if(show)
			{
				if(this.loadingObject == null)
				{
					// The indicator is created only once and positioned only then. Later calls
					// just toggle it and ignore the position argument.
					this.loadingObject = NGUITools.AddChild(this.gameObject, this.loadingPrefab);
					if(this.loadingObject == null)
					{
						return;
					}

					this.loadingObject.transform.localPosition = position;
				}
			}

			if(this.loadingObject != null)
			{
				CommonTools.SetActive(this.loadingObject, show);
			}
		}

		public bool IsLoading()
		{
			return CommonTools.GetActive(this.loadingObject);
		}
		#endregion

		#region - FX -
		private float PlayShowingFX()
		{
			this.OnShowing(true);
			
			if(this.animationFX == null)
			{
				return 0f;
			}
			
			if(this.animationFX.target == null)
			{
				return 0f;
			}
			
			// Stopping first clears any running clip. The show clip is queued before idle, so idle
			// starts when show ends.
			this.animationFX.target.Stop();
			
			if(this.animationFX.show != null)
			{
				AnimationState animationState = this.animationFX.target.PlayQueued(this.animationFX.show.name);
			}
			
			if(this.animationFX.idle != null)
			{
				AnimationState animationState = this.animationFX.target.PlayQueued(this.animationFX.idle.name);
			}

			if(this.animationFX.show != null)
			{
				// Only the show clip's length is returned; the idle clip is not counted.
				return this.animationFX.show.length;
			}

			return 0f;
		}

		private float PlayHidingFX()
		{
			this.OnShowing(false);

			if(this.animationFX == null)
			{
				return 0f;
			}

			if(this.animationFX.target == null)
			{
				return 0f;
			}

			if(this.animationFX.hide == null)
			{
				return 0f;
			}
			
			this.animationFX.target.Stop();

			bool retVal = this.animationFX.target.Play(this.animationFX.hide.name);
			// OnClose waits this many seconds before deactivating the popup.
			return this.animationFX.hide.length;
		}
		#endregion

		virtual protected void OnShowing(bool show)
		{
			// Listeners receive the GameObject name and whether the popup is showing or hiding.
			if(SingletonNetwork<PopupBaseSystem>.Instance.ActionPopupShowing != null)
			{
				SingletonNetwork<PopupBaseSystem>.Instance.ActionPopupShowing(this.gameObject.name, show);
			}
		}

		// true is used
		virtual public bool OnKeyUpEscape()
		{
			// Returns true only when the key press closed this popup.
			if((!keyUpEscape) || (firstCamera == null))
			{
				return false;
			}

			this.Close();
			return true;
		}
	}
}
