// Stand-in for NGUI 2.x SpringPanel (locally extended with onUpdate): eases a panel's object towards target on
// the frame clock, moving the clip range against it so the clip stays put; onUpdate is raised after every
// step and onFinished on arrival.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	public OnFinished onUpdate;

	UIPanel mPanel;
	Transform mTrans;
	UIDraggablePanel mDrag;

	void Start()
	{
		this.mPanel = this.GetComponent<UIPanel>();
		this.mDrag = this.GetComponent<UIDraggablePanel>();
		this.mTrans = this.transform;
	}

	void Update()
	{
		if (this.mTrans == null) this.Start();
		float delta = Time.deltaTime;
		Vector3 before = this.mTrans.localPosition;
		Vector3 after = Vector3.Lerp(before, this.target, 1f - Mathf.Exp(-this.strength * delta));
		if ((this.target - after).magnitude < 0.001f) after = this.target;
		this.mTrans.localPosition = after;

		Vector3 offset = after - before;
		Vector4 cr = this.mPanel.clipRange;
		cr.x -= offset.x;
		cr.y -= offset.y;
		this.mPanel.clipRange = cr;

		if (this.mDrag != null) this.mDrag.UpdateScrollbars(false);
		if (this.onUpdate != null) this.onUpdate();

		if (after == this.target)
		{
			this.enabled = false;
			if (this.onFinished != null) this.onFinished();
		}
	}

	// Starts (or retargets) the spring on go.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.onUpdate = null;
		if (!sp.enabled) sp.enabled = true;
		return sp;
	}
}
