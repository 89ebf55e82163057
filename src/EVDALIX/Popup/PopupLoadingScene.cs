/*
 * Runs a scene change behind a progress popup: an optional asset bundle download fills the bar up
 * to 90 percent, then an asynchronous scene load fills the rest. Create resets other popups first.
 * With autoLoad set, Initialize starts the work itself, and a positive scene version means the
 * bundle is fetched before the scene loads. Without autoLoad the caller drives DownLoad and
 * SceneLoad. Close and Escape both go through Cancel, which can stop a download but refuses once
 * the scene load has begun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.SceneManagement;

using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	#region - loading for downloading assetbundle and loading scene -
	
	public sealed class PopupLoadingScene : PopupBaseLayout<PopupLoadingScene>
	{
		#region - action -
		
		public Action<string> ActionFailed;
		public Action<string> ActionDownLoad;
		public Action<string> ActionSceneLoad;
		
		#endregion

		#region - member fields for ui -
		
		[SerializeField] private Animation progressFX;
		[SerializeField] private UISprite progressBG;
		[SerializeField] private UISprite progressBar;
		[SerializeField] private UILabel progressText;
		[SerializeField] private UILabel tipText;
		
		#endregion

		#region - member variables -
		
		[SerializeField] private float progressFXSpeed = 1.5f;

		[SerializeField] private string tipTextPrefix = "POPUP.LoadingScene.Tip.";

		/// <summary>
		/// Share of the bar given to downloading, with OnSceneLoad filling the remainder. For
		/// example, download progress 0.5 shows 0.45.
		/// </summary>
		private float downloadingRatio = 0.9f;

		/// <summary>
		/// Last scaled download progress, kept so the scene-load phase continues from where the bar
		/// stopped.
		/// </summary>
		private float downloading = 0.0f;
		
		private string sceneName = string.Empty;
		private int sceneVersion = 0;
		private bool autoLoad = true;

		/// <summary>
		/// Non-null while the scene-load coroutine runs. Cancel uses it to refuse cancelling once
		/// loading has started.
		/// </summary>
		private Coroutine loadSceneTask = null;
		
		#endregion

		#region - create -
		
		public static PopupLoadingScene Create(string sceneName, bool autoLoad)
		{
			return Create(sceneName, CommonTools.SceneVersion(sceneName), autoLoad);
		}
		
		public static PopupLoadingScene Create(string sceneName, int sceneVersion, bool autoLoad)
		{
			CommonTools.ResetPopups();
		
			PopupLoadingScene popup = OnCreate("POPUP.LoadingScene");		
			
			popup.Initialize(sceneName, sceneVersion, autoLoad);
			
			return popup;
		}
		
		public void Initialize(string sceneName, int sceneVersion, bool autoLoad)
		{
			CommonTools.PlayAnimation(progressFX, progressFXSpeed); 
			
			this.loadSceneTask = null;
							
			downloading = 0.0f;

			this.sceneName = sceneName;
			this.sceneVersion = sceneVersion;
			this.autoLoad = autoLoad;

			SetupUI();
			
			if(autoLoad)
			{
				if(0 < sceneVersion)
				{
					if(DownLoad())
						SceneLoad();
				}
				else
				{
					SceneLoad();				
				}
			}
		}
		
		#endregion			

		protected override void OnEnable()
		{	
			base.OnEnable();
			
			SingletonNetwork<GraphicSystem>.Instance.SetupAntiAliasing(true);
		}
		
		protected override void OnDisable()
		{
			SingletonNetwork<GraphicSystem>.Instance.SetupAntiAliasing(false);
			
			base.OnDisable();
		}
		
		#region - ui -
		
		private void SetupUI()
		{
			if(tipText != null)
				tipText.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(tipTextPrefix + UnityEngine.Random.Range(0, TotalTipCount()));
					
			if(progressBar != null)
				progressBar.fillAmount = 0.0f;		
		}
		
		/// <summary>
		/// Counts tips by probing keys prefix+0, prefix+1 and so on until Localize returns the key
		/// unchanged, which marks a missing entry. If keys 0 to 4 exist, it returns 5.
		/// </summary>
		private int TotalTipCount()
		{
			int index = 0;
			
			while(true)
			{
				string key = tipTextPrefix + index;
				
				if(key == SingletonNetwork<LocalizationSystem>.Instance.Localize(key))
					break;
				
				++index;
			}
			
			return index;	
		}
		
		#endregion
		
		#region - assetbundle -
			
		public bool DownLoad()
		{
			// A version of zero or less means there is no bundle to fetch, and that counts as
			// success.
			if(sceneVersion <= 0)
				return true;

			// True only when the bundle system accepted the request. Progress and the outcome
			// arrive later through OnDownLoad.
			return SingletonNetwork<AssetBundleSystem>.Instance.Load(sceneName, sceneVersion, OnDownLoad) != null;
		}
		
		public void SceneLoad()
		{
			loadSceneTask = StartCoroutine(OnSceneLoad());	
		}

		private void OnDownLoad(AssetBundleSystem.State state, float progress, AssetBundle bundle)
		{
			switch(state)
			{
			// succeeded
			case AssetBundleSystem.State.Succeeded:

				OnDownLoadSucceeded();

				break;

			// downloading		
			case AssetBundleSystem.State.Downloading:

				OnDownLoading(progress);

				break;

			// canceled or failed
			case AssetBundleSystem.State.Canceled:
			// Cancelled and failed downloads both go to OnDownLoadFail, which notifies
			// ActionFailed, logs the failure and closes the popup.
			case AssetBundleSystem.State.Failed:

				OnDownLoadFail();

				break;
			}
		}
		
		private void OnDownLoadFail()
		{
			if(ActionFailed != null)
				ActionFailed(sceneName);

			SingletonNetwork<UserTracking>.Instance.LogEvent(UserTracking.Event.DownloadFail, sceneName + "|" + sceneVersion.ToString() + "|" + Singleton<MyInfo>.Instance.GSN);

			// base.Close is used because this class's Close calls Cancel, which can lead back into
			// this method.
			base.Close();
		}
		
		private void OnDownLoadSucceeded()
		{
			if(ActionDownLoad != null)
				ActionDownLoad(sceneName);
			
			if(autoLoad)
				SceneLoad();
		}
		
		private void OnDownLoading(float progress)
		{
			downloading = progress * downloadingRatio;
			
			UpdateProgress(downloading);			
		}

		private IEnumerator OnSceneLoad()
		{
			Log(MethodInfo.GetCurrentMethod().Name + " > scene name: " + sceneName);
			
			AsyncOperation task = SceneManager.LoadSceneAsync(sceneName);
			
			if(task != null)
			{					
				float current;				
				// The share left after the download. With no download, downloading is 0 and this
				// is the whole bar.
				float update = 1.0f - downloading;

				while(!task.isDone)
				{
					// Progress above 0.8 is shown as complete. For example, after a 0.9 download
					// share, a scene progress of 0.5 shows 0.9 + 0.1 × 0.5 = 0.95.
					if(task.progress > 0.8f)
						current = 1.0f;
					else
						current = task.progress;
					
					UpdateProgress(downloading + (update * current));
					
					yield return null;
				}
			}
			else
			{
				// If no async operation came back, the scene loads synchronously and the bar is
				// not advanced.
				SceneManager.LoadScene(sceneName);
			}
			
			if(ActionSceneLoad != null)
				ActionSceneLoad(sceneName);
				
			loadSceneTask = null;
			
			// The popup's own Close cancels (and with nothing left to cancel reports a failed
			// download, which unloaded the game just entered); the loaded scene closes it plainly.
			base.Close();
		}
		
		private void UpdateProgress(float progress)
		{
			if(progress < 0.0f)
				progress = 0.0f;
			
			if(progress > 1.0f)
				progress = 1.0f;
			
			if(progressBar != null)
				progressBar.fillAmount = progress;
			
			if(progressText != null)
				progressText.text = String.Format("{0:P}", progress);
		}
			
		// cancel: all donwloading and sceneLoad: actually scene loading can not cancel
		public bool Cancel()
		{
			// Once the scene-load coroutine exists, cancelling is refused and the popup stays
			// open.
			if(loadSceneTask != null)
				return false;

			// If the bundle system reports nothing to cancel, the failure path still runs, so
			// listeners are told and the popup closes.
			if(!SingletonNetwork<AssetBundleSystem>.Instance.Cancel(sceneName))
				OnDownLoadFail();
			
			return true;
		}
		
		public override bool OnKeyUpEscape()
		{
			// Escape is always reported as handled, whether or not the cancel was accepted.
			bool result = Cancel();
			
			return true;
		}

		public override void Close()
		{
			// Closing means cancelling, so the popup ignores Close while a scene load is running.
			Cancel();
		}
		
		#endregion

		public string SceneName
		{
			get { return sceneName; }
		}
	}
	
	#endregion
}
