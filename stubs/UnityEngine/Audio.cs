// Stand-in for the Unity engine: audio keeps its state and plays nothing. A clip "plays" for its length in game time.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public partial class AudioClip : Object
	{
		public float length { get; set; }
		public int frequency { get; set; } = 44100;
		public int channels { get; set; } = 2;
		public int samples { get { return (int)(this.length * this.frequency); } }
		public bool preloadAudioData { get; set; } = true;
		public AudioDataLoadState loadState { get; set; } = AudioDataLoadState.Loaded;
		public bool LoadAudioData() { this.loadState = AudioDataLoadState.Loaded; return true; }
		public bool UnloadAudioData() { this.loadState = AudioDataLoadState.Unloaded; return true; }
		/// <summary>
		/// In this stub neither method touches the array, and both report success. Unity copies the
		/// clip's samples out of or into it.
		/// </summary>
		public bool GetData(float[] data, int offsetSamples) { return true; }
		public bool SetData(float[] data, int offsetSamples) { return true; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public partial class AudioSource : Behaviour
	{
		bool playing, paused;
		float startTime, pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public float reverbZoneMix { get; set; } = 1f;

		float Rate { get { return Mathf.Abs(this.pitch) > 0f ? Mathf.Abs(this.pitch) : 1f; } }
		public bool isPlaying
		{
			get
			{
				if (!this.playing || this.paused || !this.isActiveAndEnabled) return false;
				if (this.loop || this.clip == null) return this.clip != null;
				return (Time.time - this.startTime) * this.Rate < this.clip.length;
			}
		}
		public float time
		{
			get
			{
				if (this.clip == null || !this.playing) return 0f;
				float t = ((this.paused ? this.pausedAt : Time.time) - this.startTime) * this.Rate;
				return this.loop && this.clip.length > 0f ? t % this.clip.length : Mathf.Min(t, this.clip.length);
			}
			set { this.startTime = Time.time - value / this.Rate; }
		}
		public int timeSamples { get { return this.clip == null ? 0 : (int)(this.time * this.clip.frequency); } set { if (this.clip != null) this.time = (float)value / this.clip.frequency; } }

		void Awake() { if (this.playOnAwake && this.clip != null) this.Play(); }

		public void Play() { this.PlayDelayed(0f); }
		public void Play(ulong delay) { this.PlayDelayed(delay / 44100f); }
		public void PlayDelayed(float delay) { this.playing = true; this.paused = false; this.startTime = Time.time + delay; }
		/// <summary>
		/// In this stub the time argument is ignored and playback starts now. Unity starts it at
		/// that absolute time on the audio DSP clock.
		/// </summary>
		public void PlayScheduled(double time) { this.PlayDelayed(0f); }
		/// <summary>
		/// Both PlayOneShot overloads do nothing here. Unity plays the clip over this source
		/// without replacing its clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { this.playing = false; this.paused = false; }
		public void Pause() { if (this.playing && !this.paused) { this.paused = true; this.pausedAt = Time.time; } }
		public void UnPause() { if (this.paused) { this.paused = false; this.startTime += Time.time - this.pausedAt; } }
		/// <summary>
		/// Both overloads do nothing here. Unity plays the clip from a temporary source at the
		/// position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
