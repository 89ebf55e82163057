using System;
using UnityEngine;

namespace EVDALIX {
	/// <summary>
	/// One pooled sound. It owns an AudioSource per use and fades or stops it each frame through
	/// Update.
	/// </summary>
	public sealed class SoundObject : MonoBehaviour {
		//사운드 타입, BGM, EFX
		SoundType soundType;
		internal SoundType Type { get { return soundType; } }

		//실제 사운드가 플레이 되는 사운스 오디오 소스.
		AudioSource audioSource;
		internal AudioSource AudioSource { get { return audioSource; } }

		//컴포넌트에 연결되는 오디오 클립
		AudioClip audioClip;
		
		//오디오 루프 상태 설정
		bool loop;

		//오디오 재생 딜레이
		float delay;

		//페이드 인, 아웃 효과, 서서히 값 증가, 감소
		float fadeInTime;
		float fadeOutTime;

		//사운드 오브젝트가 생성된 시간
		float createdTime;
		//사운드 오브젝트 페이드 아웃 종료 시간
		float fadeOutEndTime;

		//강제 페이드 아웃 실행 중
		bool forceFadeOut;

		float volume = 1.0f;
		float pitch = 1.0f;

		//볼륨 컨트롤 값, 설정값(Mute)에 따라 정지 or 실행, 상태에 따라 볼륨값 조절.
		internal VolumeControll MyVolume { get { return SingletonNetwork<SoundSystem>.Instance.VolumeControlls[(int)soundType]; } }
		internal VolumeControll VolumeGlobal { get { return SingletonNetwork<SoundSystem>.Instance.VolumeGlobal; } }
		
		internal void Play(SoundType type, AudioClip clip, float delay,
						   bool loop, float fadein, float fadeout, float volume, float pitch) {
			Create(type, clip, delay, loop, fadein, fadeout, volume, pitch);
			Play();
		}

		internal void Create(SoundType type, AudioClip clip, float delay,
						   bool loop, float fadein, float fadeout, float volume, float pitch) {
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			
			soundType = type;
			audioClip = clip;

			this.volume = volume;
			this.pitch = pitch;
			
			this.loop = loop;
			this.delay = delay;

			fadeInTime = fadein;
			fadeOutTime = fadeout;
			forceFadeOut = false;

			//오디오 클립 길이보다 페이드 인, 아웃 시간의 값이 클 경우 페이드 시간을 보정해준다.
			if (!loop) {
				// For one-shot clips both fades are cut to half the clip length. For example, a
				// 0.8 s clip with 0.5 s fades each gets 0.4 s.
				if (fadeInTime + fadeOutTime > audioClip.length) {
					fadeInTime = fadeOutTime = audioClip.length * 0.5f;
				}
			}

			name = string.Format("[{0}] {1}", soundType.ToString(), audioClip.name);

			gameObject.SetActive(true);
		}

		internal void Play() {
			// createdTime marks when audio actually starts, so the fade-in starts after the delay.
			createdTime = Time.time + delay;
			fadeOutEndTime = Time.time + delay + audioClip.length;
			
			audioSource.clip = audioClip;
			audioSource.time = 0;
			audioSource.loop = loop;
			audioSource.pitch = pitch;

			audioSource.mute = VolumeGlobal.Mute || MyVolume.Mute;
			// With a fade-in the start volume is 0, and Update raises it over the fade time.
			audioSource.volume = volume * VolumeGlobal.Volume * MyVolume.Volume * (fadeInTime == 0 ? 1.0f : 0);

			if (delay > 0)
				audioSource.PlayDelayed(delay);
			else
				audioSource.Play();
		}
		
		internal void Stop(float fadeout = 0) {
			fadeOutTime = fadeout;
			// A zero fade stops at once and returns the object to the pool.
			if (fadeOutTime == 0) {
				audioSource.Stop();
				SingletonNetwork<SoundSystem>.Instance.DestroySoundObject(this);
			} else {
				if (!loop) {
					//안전하게 페이드 아웃 시간 설정값을 보정해준다.
					float safetyFadeOutTime = audioClip.length - (Time.time - createdTime);
					if (fadeOutTime > safetyFadeOutTime)
						fadeOutTime = safetyFadeOutTime;
				}
				forceFadeOut = true;
				fadeOutEndTime = Time.time + fadeOutTime;
			}
		}

		//사운드 오브젝트 파괴
		internal void Destroy() {
			Destroy(audioSource);
			audioSource = null;
		}
		
		void Update() {
            float sum = 1;
			// A fade-in takes precedence. A fade-out is not applied until the fade-in has
			// finished.
			if (fadeInTime != 0) {
				sum = (Time.time - createdTime) / fadeInTime;
				if (sum > 1) {
					sum = 1;
					fadeInTime = 0;
				}
			} else if (fadeOutTime != 0) {
				// Non-looping sounds fade out toward the end of the clip by themselves. Looping
				// sounds fade only after Stop.
				if (loop == false || forceFadeOut) {
					sum = (fadeOutEndTime - Time.time) / fadeOutTime;
					if (sum > 1) sum = 1;
					if (sum < 0) {
						sum = 0;
						fadeOutTime = 0;
						audioSource.Stop();
					}
				}
			}
			
			audioSource.volume = volume * VolumeGlobal.Volume * MyVolume.Volume * sum;
			bool mute = VolumeGlobal.Mute || MyVolume.Mute;
			if (audioSource.mute != mute) audioSource.mute = mute;

			//재생이 끝나면 메모리 풀에 집어넣는다.
			if (audioSource.isPlaying == false) {
				SingletonNetwork<SoundSystem>.Instance.DestroySoundObject(this);
			}
		}

	} // class

} // namespace
