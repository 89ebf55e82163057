using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX {
    
	/// <summary>
	/// Pools SoundObjects and tracks the active ones per SoundType. EFX and BGM each have a mute
	/// and volume, multiplied with a global one.
	/// </summary>
	public sealed class SoundSystem : BaseSystem<SoundSystem> {

        /// <summary>
        /// The EFX and BGM indexes must equal the (int) values of SoundType.EFX and SoundType.BGM,
        /// because SoundObject indexes VolumeControlls by its type.
        /// </summary>
        const int VolumeIndexEFX = 0;
        const int VolumeIndexBGM = 1;
        const int VolumeIndexGlobal = 2;
        const int VolumeCount = 3;
        const int SoundTypeCount = 2;

        internal List<SoundObject>[] SoundList { get; set; }        //플레이 됬던 EFX, BGM 사운드들 기록, sound.type 인덱스
        internal Stack<SoundObject> SoundCacheList { get; set; }    //실행되는 sound 캐쉬 처리 사용

        internal VolumeControll[] VolumeControlls { get; set; }     //사운드 다중 처리, Type 인덱스
        internal VolumeControll VolumeGlobal { get { return VolumeControlls[VolumeIndexGlobal]; } }  //Global 볼륨 정보
        internal VolumeControll VolumeEFX { get { return VolumeControlls[VolumeIndexEFX]; } }          //EFX 볼륨 정보
        internal VolumeControll VolumeBGM { get { return VolumeControlls[VolumeIndexBGM]; } }          //BGM 볼륨 정보
        
        protected override void Awake() {
            base.Awake();

            Initialize();

            SingletonNetwork<SettingSystem>.Instance.ActionSettings += OnUpdateSettings;
            // Applies the stored mute state for both channels once after subscribing, because
            // SetProfile alone fires the event.
            OnUpdateSettings(SettingSystem.SettingTypes.SoundBGM);
            OnUpdateSettings(SettingSystem.SettingTypes.SoundEFX);
        }

		public override void Initialize() {
			if (gameObject.GetComponent<AudioListener>() == null)
				gameObject.AddComponent<AudioListener>();

            // The null checks let Initialize run more than once without discarding live lists or
            // the pool.
            if (VolumeControlls == null)
            {
                VolumeControlls = new VolumeControll[VolumeCount];
                for (int i = 0; i < VolumeCount; ++i)
                    VolumeControlls[i] = new VolumeControll();
            }

            if (SoundList == null)
            {
                SoundList = new List<SoundObject>[SoundTypeCount];
                for (int i = 0; i < SoundTypeCount; ++i)
                    SoundList[i] = new List<SoundObject>();
            }

            if (SoundCacheList == null)
            {
                SoundCacheList = new Stack<SoundObject>();
            }
		}
		
        void OnUpdateSettings(SettingSystem.SettingTypes type) {
            switch (type) {
                case SettingSystem.SettingTypes.SoundBGM:
                    UpdateVolumeBGM(type);
                    break;
                case SettingSystem.SettingTypes.SoundEFX:
                    UpdateVolumeEFX(type);
                    break;
            }
        }

        void UpdateVolumeBGM(SettingSystem.SettingTypes type) {
            string profileBGM;
            profileBGM = SingletonNetwork<SettingSystem>.Instance.GetProfile(type, out profileBGM);
            // Convert.ToBoolean accepts only "True" or "False", ignoring case. Any other stored
            // text throws.
            UpdateVolumeBGM(Convert.ToBoolean(profileBGM));
        }
        void UpdateVolumeEFX(SettingSystem.SettingTypes type) {
            string profileEFX;
            profileEFX = SingletonNetwork<SettingSystem>.Instance.GetProfile(type, out profileEFX);
            UpdateVolumeEFX(Convert.ToBoolean(profileEFX));
        }

        public void UpdateVolumeBGM(bool on) { VolumeBGM.Mute = !on; }
        public void UpdateVolumeEFX(bool on) { VolumeEFX.Mute = !on; }
        
        //EFX 사운드, delay: 재생시 딜레이 시간, loop: 반복재생 여부, fadein: 플레이시 서서히 볼륨을 키움, fadeout: 스촙시 서서히 볼륨을 줄임, volume: 볼륨값, pitch: 재생 속도.
        public AudioSource PlaySoundEFX(AudioClip clip, float delay = 0.0f, bool loop = false, bool fadein = false, bool fadeout = false, float volume = 1.0f, float pitch = 1.0f) {
            // A true fade flag means a fixed 0.5 second fade. Use PlaySound for other lengths.
            return PlaySound(SoundType.EFX, clip, delay, loop, fadein ? 0.5f : 0, fadeout ? 0.5f : 0, volume, pitch);
        }
        //BGM 사운드, delay: 재생시 딜레이 시간, loop: 반복재생 여부, fadein: 플레이시 서서히 볼륨을 키움, fadeout: 스촙시 서서히 볼륨을 줄임, volume: 볼륨값, pitch: 재생 속도.
        public AudioSource PlaySoundBGM(AudioClip clip, float delay = 0.0f, bool loop = false, bool fadein = false, bool fadeout = false, float volume = 1.0f, float pitch = 1.0f) {
            return PlaySound(SoundType.BGM, clip, delay, loop, fadein ? 0.5f : 0, fadeout ? 0.5f : 0, volume, pitch);
        }

        //type: BGM, EFX, 타입에 따라 이펙트 사운드, 백그라운드 사운드 구분하며 볼륨 역시 구분됨.
        //delay: 재생시 딜레이 시간, loop: 반복재생 여부, fadein: 플레이시 서서히 볼륨을 키움, fadeout: 스촙시 서서히 볼륨을 줄임, volume: 볼륨값, pitch: 재생 속도.
        public AudioSource PlaySound(SoundType type, AudioClip clip, float delay, bool loop, float fadein, float fadeout, float volume, float pitch) {
            // A null clip returns null without taking an object from the pool.
            if (clip == null)
                return null;

			SoundObject sound = CreateSoundObject(type);
            if (sound == null)
                return null;

            sound.Play(type, clip, delay, loop, fadein, fadeout, volume, pitch);

            return sound.AudioSource;
        }
        //property의 값으로 재생한다.
        public AudioSource PlaySound(SoundProperty property) {
            return PlaySound(property.SoundType, property.AudioClip, property.Delay, property.Loop, property.FadeInTime, property.FadeOutTime, property.Volume, property.Pitch);
        }

        //현재 재생중인 모든 사운드를 중지한다.
        public void StopSoundAll() { 
			StopSoundBGM(); 
			// Only BGM may fade here. EFX is stopped and returned to the pool at once.
			StopSoundEFX(fadeout: false);
        }
        //실행 중인 모든 이펙트 사운드를 중지한다.
        public void StopSoundEFX(bool fadeout = false) { 
			StopSound(SoundType.EFX, fadeout: fadeout ? 0.5f : 0);
        }
        //실행 중인 특정 이펙트 사운드를 중지한다.
        public void StopSoundEFX(AudioSource audio, bool fadeout = false) { 
            var success = StopSound(SoundType.EFX, audio, fadeout ? 0.5f : 0);
        }
        //특정 이펙트 사운드중 실행되는 사운드를 중지한다.
        public void StopSoundEFX(AudioClip clip, bool fadeout = false) { 
            var success = StopSound(SoundType.EFX, clip, fadeout ? 0.5f : 0);
        }
        //실행 중인 모든 백그라운드 사운드를 중지한다.
        public void StopSoundBGM(bool fadeout = false) { 
			var success = StopSound(SoundType.BGM, fadeout: fadeout ? 0.5f : 0);
        }
        //실행 중인 특정 백그라운드 사운드를 중지한다.
        public void StopSoundBGM(AudioSource audio, bool fadeout = false) { 
            var success = StopSound(SoundType.BGM, audio, fadeout ? 0.5f : 0);
        }
        //특정 백그라운드 사운드중 실행되는 사운드를 중지한다.
        public void StopSoundBGM(AudioClip clip, bool fadeout = false) { 
            StopSound(SoundType.BGM, clip, fadeout ? 0.5f : 0);
        }

        //Property에 설정된 내용에 해당하는 사운드를 중지 시킨다.
        public bool StopSound(SoundProperty property) {
			return StopSound(property.SoundType, property.AudioClip, property.FadeOutTime);
		}
		//fadeout: 서서히 볼륨을 줄임, 설정 시 서서히 볼륨을 줄이고 종료됨.
		//특정 AudioSource 사운드 찾아 중지한다.
		public bool StopSound(SoundType type, AudioSource audio, float fadeout = 0) {
            if (audio == null)
                return false;

			// FindSounds returns a fresh list. Stopping can remove entries from SoundList during
			// the loop, so the live list must not be iterated directly.
			List<SoundObject> foundSound = FindSounds(type, audio);
			// Returns true even when no sound matched, as long as the type is valid.
			if (foundSound == null)
				return false;

			foreach (SoundObject sound in foundSound) {
				sound.Stop(fadeout);
			}
			return true;
		}
		//특정 AudioClip 사운드 찾아 중지한다.
		public bool StopSound(SoundType type, AudioClip clip, float fadeout = 0) {
            if (clip == null)
                return false;

            List<SoundObject> foundSound = FindSounds(type, clip);
            if (foundSound == null)
				return false;

			foreach (SoundObject sound in foundSound) {
				sound.Stop(fadeout);
			}
			return true;
		}
		//특정 Type의 실행 중인 모든 사운드를 중지한다.
		public bool StopSound(SoundType type, float fadeout = 0) {
			if (!VerifyType(type))
				return false;

			List<SoundObject> foundSound = FindSounds(type);
			if (foundSound == null)
				return false;

			foreach (SoundObject sound in foundSound) {
				sound.Stop(fadeout);
			}
			return true;
		}

		//find
		internal List<SoundObject> FindSounds(SoundType type, AudioSource audio) {
            if (!VerifyType(type))
                return null;

			List<SoundObject> found = new List<SoundObject>();
			foreach (SoundObject sound in SoundList[(int)type]) {
				if (sound.AudioSource == audio)
					found.Add(sound);
			}
			return found;
		}
		
		internal List<SoundObject> FindSounds(SoundType type, AudioClip clip) {
            if (!VerifyType(type))
                return null;

            List<SoundObject> found = new List<SoundObject>();
			foreach (SoundObject sound in SoundList[(int)type]) {
				// Pooled objects in SoundList always hold an AudioSource, because
				// DestroySoundObject removes them before clearing it.
				if (sound.AudioSource.clip == clip)
					found.Add(sound);
			}
			return found;
		}

		internal List<SoundObject> FindSounds(SoundType type) {
            if (!VerifyType(type))
                return null;

            List<SoundObject> found = new List<SoundObject>();
			foreach (SoundObject sound in SoundList[(int)type]) {
				found.Add(sound);
			}
			return found;
		}

		//사운드 관리용 원시 객체 인스턴스, 재활용 적용.
		internal SoundObject CreateSoundObject(SoundType type) {
			if (!VerifyType(type))
				return null;

			SoundObject sound = null;

			// Reuses a pooled object when one exists. Its old AudioSource was destroyed, and
			// Create adds a new one.
			if (SoundCacheList.Count == 0) {
				GameObject o = new GameObject();
				o.transform.parent = transform;
				o.transform.localScale = Vector3.one;
				o.transform.localPosition = Vector3.zero;
				sound = o.AddComponent<SoundObject>();
			} else {
				sound = SoundCacheList.Pop();
			}

			// The object is listed under the requested type before Play sets its Type. Both always
			// match, because Play is called right after with the same type.
			SoundList[(int)type].Add(sound);
			return sound;
		}

        //사운드 인스턴스 재활용
        internal void DestroySoundObject(SoundObject sound) {
			sound.Destroy();
			SoundCacheList.Push(sound);
			// Removal uses sound.Type, which must still equal the list the object was added to.
			var success = SoundList[(int)sound.Type].Remove(sound);

			// Deactivating stops Update on pooled objects until Create reactivates them.
			sound.gameObject.SetActive(false);
			sound.name = ".";
		}
		
		internal bool VerifyType(SoundType type) {
			// Any other SoundType value would index outside SoundList, so every entry point checks
			// it first.
			return (type == SoundType.BGM || type == SoundType.EFX);
		}

	} // class

} // namespace
