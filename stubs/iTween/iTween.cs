// Stand-in for the iTween tweening plug-in: Hash, RotateTo (rotation over time with an ease) and Stop, the members the game calls.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		spring,
	}

	Vector3 from;
	Vector3 to;
	bool isLocal;
	float time;
	float delay;
	float elapsed;
	/// <summary>
	/// A tween given no ease type uses easeOutQuad in this stub, where iTween's own default is
	/// easeOutExpo.
	/// </summary>
	EaseType easeType = EaseType.easeOutQuad;

	/// <summary>Pairs of name and value, as iTween reads its arguments.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Turns the target to the angles given ("x", "y", "z", or "rotation") in "time" seconds.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.from = tween.isLocal ? target.transform.localEulerAngles : target.transform.eulerAngles;
		tween.to = args.ContainsKey("rotation") ? (Vector3)args["rotation"] : tween.from;
		if (args.ContainsKey("x")) tween.to.x = System.Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) tween.to.y = System.Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) tween.to.z = System.Convert.ToSingle(args["z"]);
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		if (args.ContainsKey("easetype")) tween.easeType = (EaseType)args["easetype"];
		// Keys other than these, such as "oncomplete" or "speed", are ignored here, so no
		// completion callback ever fires, unlike iTween, which calls it when the tween ends.
		if (args.ContainsKey("easeType")) tween.easeType = (EaseType)args["easeType"];
	}

	/// <summary>Stops every tween running on the target.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	void Update()
	{
		this.elapsed += Time.deltaTime;
		if (this.elapsed < this.delay) return;
		float t = (this.time <= 0f) ? 1f : Mathf.Clamp01((this.elapsed - this.delay) / this.time);
		float e = Ease(this.easeType, t);
		Vector3 angles = new Vector3(Mathf.LerpAngle(this.from.x, this.to.x, e), Mathf.LerpAngle(this.from.y, this.to.y, e), Mathf.LerpAngle(this.from.z, this.to.z, e));
		if (this.isLocal) this.transform.localEulerAngles = angles; else this.transform.eulerAngles = angles;
		if (t >= 1f) Destroy(this);
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack: return t < 0.5f ? Ease(EaseType.easeInBack, 2f * t) / 2f : 0.5f + Ease(EaseType.easeOutBack, 2f * t - 1f) / 2f;
			case EaseType.spring: return Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t;
			default: return 1f - (1f - t) * (1f - t);
		}
	}
}
