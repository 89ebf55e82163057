// Stand-in for NGUI 2.x UIGrid: lays its children out in cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	bool mStarted = false;

	protected virtual void Start()
	{
		this.mStarted = true;
		this.Reposition();
	}

	protected virtual void Update()
	{
		if (this.repositionNow)
		{
			this.repositionNow = false;
			this.Reposition();
		}
	}

	public virtual void Reposition()
	{
		if (!this.mStarted)
		{
			this.repositionNow = true;
			return;
		}

		Transform myTrans = this.transform;
		var list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null && (!this.hideInactive || t.gameObject.activeSelf)) list.Add(t);
		}
		// Names are sorted by ordinal character code here, while NGUI's UIGrid sorts with
		// string.Compare, which follows the current culture, so mixed-case or accented names can
		// come out in a different order.
		if (this.sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = this.arrangement == Arrangement.Horizontal
				? new Vector3(this.cellWidth * x, -this.cellHeight * y, depth)
				: new Vector3(this.cellWidth * y, -this.cellHeight * x, depth);
			if (++x >= this.maxPerLine && this.maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(this.gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}
