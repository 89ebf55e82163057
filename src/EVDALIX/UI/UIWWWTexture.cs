using UnityEngine;

namespace EVDALIX.UI
{
	/// <summary>
	/// Behavior that automatically loads the target UITexture mainTexture from the specified URL.
	/// </summary>
	[AddComponentMenu("EVDALIX/GUI/WWW Texture")]
	public class UIWWWTexture : UITexture
	{
		//url is the string representation of the remote URL
		[HideInInspector]
		[SerializeField]
		private string url = string.Empty;
		
		public string LastError { get; set; }
		public string Url { get { return url; } set { url = value; } }
		
		/// <summary>
		/// Loading starts only in play mode, so the editor never fetches.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			if (Application.isPlaying)
				this.Load();
		}

		public void Load(string url)
		{
			this.url = url;
			Load();
		}
		
		//Load can be executed manually to allow the MonoBehaviour to load a preset URL string.
		protected void Load()
		{
			// An empty URL is ignored, so the texture is left as it is.
			if(string.IsNullOrEmpty(url))
				return;

			SingletonNetwork<CachedImage>.Instance.Load(url, OnLoad);
		}
		
		protected virtual void OnLoad( CachedImage.State state, float progress, Texture2D texture)
		{
			// Progress and failure callbacks are ignored. Only a success replaces mainTexture.
			if( state == CachedImage.State.Succeeded )
			{
				mainTexture = texture;
			}
		}
		
		protected virtual void OnDestroy()
		{
			// Stops any pending load for this URL when the widget goes away, so the callback no
			// longer targets it.
			if (Application.isPlaying)
				SingletonNetwork<CachedImage>.Instance.Stop(url);
		}
	}
}
