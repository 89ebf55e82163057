// Stand-in for the LeanTween tweening library: moveLocal/moveLocalX/moveLocalY, rotateLocal, scale and alpha
// tweens, advanced every frame on the engine's clock by a hidden runner object, eased by LeanTweenType, with
// setDelay/setEase/setOnComplete on the returned LTDescr.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
	easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine,
	easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
	easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic,
	easeOutElastic, easeInOutElastic, easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve,
}

public class LTDescr
{
	internal enum Kind { MoveLocal, MoveLocalX, MoveLocalY, RotateLocal, Scale, Alpha }

	internal Kind kind;
	internal Vector3 from;
	internal Vector3 to;
	internal float time;
	internal float passed;
	internal float delay;
	internal bool started;
	internal LeanTweenType tweenType = LeanTweenType.linear;
	internal Action onComplete;
	internal Action<object> onCompleteObject;
	internal object onCompleteParam;

	internal GameObject trans;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { this.tweenType = easeType; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
	{
		this.onCompleteObject = onComplete;
		this.onCompleteParam = onCompleteParam;
		return this;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static int maxTweens = 400;
	static LeanTweenRunner runner;

	public static void init(int maxSimultaneousTweens)
	{
		maxTweens = maxSimultaneousTweens;
		EnsureRunner();
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocal, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0f, to, 0f), time); }
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.RotateLocal, to, time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }
	public static LTDescr alpha(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.Alpha, new Vector3(to, 0f, 0f), time); }

	static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
	{
		EnsureRunner();
		if (tweens.Count >= maxTweens)
		{
			Debug.LogError("LeanTween: more than " + maxTweens + " tweens at once (see LeanTween.init)");
			return new LTDescr { trans = gameObject, kind = kind, to = to, time = time };
		}
		var d = new LTDescr { trans = gameObject, kind = kind, to = to, time = time };
		tweens.Add(d);
		return d;
	}

	static void EnsureRunner()
	{
		if (runner != null) return;
		var go = new GameObject("~LeanTween");
		UnityEngine.Object.DontDestroyOnLoad(go);
		runner = go.AddComponent<LeanTweenRunner>();
	}

	static Vector3 Read(LTDescr d)
	{
		Transform t = d.trans.transform;
		switch (d.kind)
		{
			case LTDescr.Kind.MoveLocal: return t.localPosition;
			case LTDescr.Kind.MoveLocalX: return new Vector3(t.localPosition.x, 0f, 0f);
			case LTDescr.Kind.MoveLocalY: return new Vector3(0f, t.localPosition.y, 0f);
			case LTDescr.Kind.RotateLocal: return t.localEulerAngles;
			case LTDescr.Kind.Scale: return t.localScale;
			default: return new Vector3(GetAlpha(d.trans), 0f, 0f);
		}
	}

	static void Write(LTDescr d, Vector3 v)
	{
		Transform t = d.trans.transform;
		Vector3 p = t.localPosition;
		switch (d.kind)
		{
			case LTDescr.Kind.MoveLocal: t.localPosition = v; break;
			case LTDescr.Kind.MoveLocalX: p.x = v.x; t.localPosition = p; break;
			case LTDescr.Kind.MoveLocalY: p.y = v.y; t.localPosition = p; break;
			case LTDescr.Kind.RotateLocal: t.localEulerAngles = v; break;
			case LTDescr.Kind.Scale: t.localScale = v; break;
			default: SetAlpha(d.trans, v.x); break;
		}
	}

	static float GetAlpha(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.alpha;
		Renderer r = go.GetComponent<Renderer>();
		return r != null && r.material != null ? r.material.color.a : 1f;
	}

	static void SetAlpha(GameObject go, float a)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) { w.alpha = a; return; }
		Renderer r = go.GetComponent<Renderer>();
		if (r != null && r.material != null)
		{
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}

	// Advances every tween by one frame; called by the runner.
	internal static void Step(float dt)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.trans == null) { tweens.Remove(d); continue; }
			if (d.delay > 0f) { d.delay -= dt; if (d.delay > 0f) continue; dt = -d.delay; d.delay = 0f; }
			if (!d.started) { d.started = true; d.from = Read(d); }
			d.passed += dt;
			float ratio = d.time > 0f ? Mathf.Clamp01(d.passed / d.time) : 1f;
			float e = Ease(d.tweenType, ratio);
			Write(d, d.from + (d.to - d.from) * e);
			if (ratio >= 1f)
			{
				Write(d, d.to);
				tweens.Remove(d);
				if (d.onComplete != null) d.onComplete();
				if (d.onCompleteObject != null) d.onCompleteObject(d.onCompleteParam);
			}
		}
	}

	// Eased progress for t in 0..1 (1 at t = 1).
	static float Ease(LeanTweenType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return -t * (t - 2f);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
			case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
			case LeanTweenType.easeInQuart: return t * t * t * t;
			case LeanTweenType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
			case LeanTweenType.easeInOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
			case LeanTweenType.easeInQuint: return t * t * t * t * t;
			case LeanTweenType.easeOutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
			case LeanTweenType.easeInOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
			case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case LeanTweenType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case LeanTweenType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case LeanTweenType.easeInOutExpo: if (t <= 0f || t >= 1f) return t; return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
			case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case LeanTweenType.easeOutCirc: { float u = t - 1f; return Mathf.Sqrt(1f - u * u); }
			case LeanTweenType.easeInOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) * 0.5f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) * 0.5f;
			case LeanTweenType.easeInBounce: return 1f - BounceOut(1f - t);
			case LeanTweenType.easeOutBounce: return BounceOut(t);
			case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) * 0.5f : (1f + BounceOut(2f * t - 1f)) * 0.5f;
			case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case LeanTweenType.easeInOutBack:
			{
				float s2 = s * 1.525f;
				if (t < 0.5f) { float u = 2f * t; return 0.5f * u * u * ((s2 + 1f) * u - s2); }
				float v = 2f * t - 2f; return 0.5f * (v * v * ((s2 + 1f) * v + s2) + 2f);
			}
			case LeanTweenType.easeInElastic: if (t <= 0f || t >= 1f) return t; return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
			case LeanTweenType.easeOutElastic: if (t <= 0f || t >= 1f) return t; return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			case LeanTweenType.easeInOutElastic:
			{
				if (t <= 0f || t >= 1f) return t;
				float c = 2f * Mathf.PI / 4.5f;
				return t < 0.5f
					? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * c)) * 0.5f
					: Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * c) * 0.5f + 1f;
			}
			case LeanTweenType.easeSpring: return t + Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) * (1f - t) * 0.5f;
			default: return t;
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}

// The hidden object whose Update drives LeanTween on the frame clock.
public class LeanTweenRunner : MonoBehaviour
{
	void Update()
	{
		LeanTween.Step(Time.deltaTime);
	}
}
