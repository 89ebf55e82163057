// Stand-in for NGUI 2.x UITweener: the base of the Tween* components. The factor runs 0..1 over duration
// seconds (after delay) on the frame clock, eased by method and animationCurve; Once/Loop/PingPong; on the end
// of a Once play it disables itself, raises onFinished and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public OnFinished onFinished;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public bool steeperCurves = false;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	public float amountPerDelta
	{
		get
		{
			if (this.mDuration != this.duration)
			{
				this.mDuration = this.duration;
				this.mAmountPerDelta = Mathf.Abs(this.duration > 0f ? 1f / this.duration : 1000f) * Mathf.Sign(this.mAmountPerDelta);
			}
			return this.mAmountPerDelta;
		}
	}

	protected virtual void Start()
	{
		this.Update();
	}

	protected virtual void Update()
	{
		float delta = this.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = this.ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

		if (!this.mStarted)
		{
			this.mStarted = true;
			this.mStartTime = time + this.delay;
		}
		if (time < this.mStartTime) return;

		this.mFactor += this.amountPerDelta * delta;

		if (this.style == Style.Loop)
		{
			if (this.mFactor > 1f) this.mFactor -= Mathf.Floor(this.mFactor);
		}
		else if (this.style == Style.PingPong)
		{
			if (this.mFactor > 1f)
			{
				this.mFactor = 1f - (this.mFactor - Mathf.Floor(this.mFactor));
				this.mAmountPerDelta = -this.mAmountPerDelta;
			}
			else if (this.mFactor < 0f)
			{
				this.mFactor = -this.mFactor;
				this.mFactor -= Mathf.Floor(this.mFactor);
				this.mAmountPerDelta = -this.mAmountPerDelta;
			}
		}

		if (this.style == Style.Once && (this.duration == 0f || this.mFactor > 1f || this.mFactor < 0f))
		{
			this.mFactor = Mathf.Clamp01(this.mFactor);
			this.Sample(this.mFactor, true);
			this.enabled = false;

			if (this.onFinished != null) this.onFinished(this);
			if (this.eventReceiver != null && !string.IsNullOrEmpty(this.callWhenFinished))
				this.eventReceiver.SendMessage(this.callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.Sample(this.mFactor, false);
		}
	}

	protected virtual void OnDisable()
	{
		this.mStarted = false;
	}

	// Applies the tween at factor (0..1), eased by method and animationCurve.
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (this.method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
				if (this.steeperCurves) val *= val;
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * val);
				if (this.steeperCurves) { val = 1f - val; val = 1f - val * val; }
				break;
			case Method.EaseInOut:
				val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
				if (this.steeperCurves) { val = val * 2f - 1f; float sign = Mathf.Sign(val); val = 1f - Mathf.Abs(val); val = 1f - val * val; val = sign * val * 0.5f + 0.5f; }
				break;
			case Method.BounceIn:
				val = Bounce(val);
				break;
			case Method.BounceOut:
				val = 1f - Bounce(1f - val);
				break;
		}
		this.OnUpdate(this.animationCurve != null ? this.animationCurve.Evaluate(val) : val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play(bool forward)
	{
		this.mAmountPerDelta = Mathf.Abs(this.amountPerDelta);
		if (!forward) this.mAmountPerDelta = -this.mAmountPerDelta;
		this.enabled = true;
	}

	// Back to the start of the current direction; the next frame starts over (delay included).
	public void Reset()
	{
		this.mStarted = false;
		this.mFactor = this.mAmountPerDelta < 0f ? 1f : 0f;
		this.Sample(this.mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// The T tween on go (added if missing), reset to run for duration seconds.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
