// Stand-in for the Unity engine: the active-flag curves of legacy clips (AnimationClip.SetCurve(path, typeof(GameObject),
// "m_IsActive", curve), the curves a scene's clips carry to show and hide child objects). While a clip of an Animation
// plays, the engine samples each such curve after Update and sets the object at the path (from the Animation's object;
// "" is that object) active when the curve's value at the clip's time is not 0: a bool property samples stepped, the
// last key at or before the time. A clip that ends is sampled once at its end; then the objects stay as left. An Animator
// samples its state's clip likewise; a prefab's inline clip gives its curves as "active": {"Child/Path": [[time, 0|1], ..]}.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public partial class AnimationClip
	{
		internal readonly List<KeyValuePair<string, AnimationCurve>> activeCurves = new List<KeyValuePair<string, AnimationCurve>>();

		// SetCurve's work: only GameObject.m_IsActive curves do something here; a null curve removes the path's curve.
		void SetActiveCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (type != typeof(GameObject) || propertyName != "m_IsActive") return;
			this.activeCurves.RemoveAll(c => c.Key == (relativePath ?? ""));
			if (curve == null || curve.length == 0) return;
			this.activeCurves.Add(new KeyValuePair<string, AnimationCurve>(relativePath ?? "", curve));
			ActiveCurves.Ensure();
		}

		Dictionary<string, float[][]> active
		{
			set { foreach (KeyValuePair<string, float[][]> c in value) this.SetActiveCurve(c.Key, typeof(GameObject), "m_IsActive", new AnimationCurve(Array.ConvertAll(c.Value, k => new Keyframe(k[0], k[1])))); }
		}
	}

	public partial class Animator
	{
		internal void SampleActiveCurves()
		{
			AnimatorState s = this.runtimeAnimatorController != null ? this.runtimeAnimatorController.StateNamed(this.layers[0].state) : null;
			if (s == null || s.motion == null) return;
			float t = (Time.time - this.layers[0].start) * this.speed;
			foreach (KeyValuePair<string, AnimationCurve> c in s.motion.activeCurves)
			{
				Transform target = c.Key == "" ? this.transform : this.transform.Find(c.Key);
				Keyframe[] keys = c.Value.keys;
				int k = 0;
				while (k + 1 < keys.Length && keys[k + 1].time <= t) k++;
				if (target != null && target.gameObject.activeSelf != (keys[k].value != 0f)) target.gameObject.SetActive(keys[k].value != 0f);
			}
		}
	}

	public sealed partial class AnimationState
	{
		internal int curvesEnded = -1;  // the play whose end was sampled
	}

	public partial class Animation
	{
		internal void SampleActiveCurves()
		{
			this.Advance();
			foreach (AnimationState s in this.states.ToArray())
			{
				if (!s.playing || s.clip == null || s.clip.activeCurves.Count == 0 || s.curvesEnded == s.plays) continue;
				bool running = s.Running;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : (s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : this.wrapMode);
				float t = !running ? (s.speed < 0f ? 0f : s.length) : (w == WrapMode.Loop || w == WrapMode.PingPong) && s.length > 0f ? s.time % s.length : Mathf.Clamp(s.time, 0f, s.length);
				foreach (KeyValuePair<string, AnimationCurve> c in s.clip.activeCurves)
				{
					Transform target = c.Key == "" ? this.transform : this.transform.Find(c.Key);
					if (target == null) continue;
					Keyframe[] keys = c.Value.keys;
					int k = 0;
					while (k + 1 < keys.Length && keys[k + 1].time <= t) k++;
					bool on = keys[k].value != 0f;
					if (target.gameObject.activeSelf != on) target.gameObject.SetActive(on);
				}
				if (!running) s.curvesEnded = s.plays;
			}
		}
	}

	internal static class ActiveCurves
	{
		static Sampler sampler;

		/// <summary>Makes the hidden object that samples the playing clips' active-flag curves each frame.</summary>
		internal static void Ensure()
		{
			if (sampler) return;
			GameObject go = new GameObject("ActiveCurves");
			go.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(go);
			sampler = go.AddComponent<Sampler>();
		}

		sealed class Sampler : MonoBehaviour
		{
			void LateUpdate()
			{
				foreach (GameObject go in EngineLoop.AllGameObjects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
					{
						if (c is Animation a && !a.destroyed && a.enabled) a.SampleActiveCurves();
						else if (c is Animator m && !m.destroyed && m.enabled) m.SampleActiveCurves();
					}
				}
			}
		}
	}
}
