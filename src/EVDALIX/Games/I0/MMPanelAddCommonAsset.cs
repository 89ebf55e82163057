/*
 * One-shot builder that runs at Start. It adds numPages dot sprites under the target panel, fills
 * the one at pageIndex and leaves the rest empty, then removes itself.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Common Asset Adding Panel")]
	public class MMPanelAddCommonAsset : UIBaseWidget
	{
		protected const float dotSize = 10f;

		[SerializeField]
		protected bool updateNow;

		[SerializeField] protected UIPanel target;
		[SerializeField] protected UIAtlas atlas;
		[SerializeField] protected string filledCircle;
		[SerializeField] protected string emptyCircle;
		[SerializeField] protected int pageIndex;
		[SerializeField] protected int numPages;

		protected virtual void Start()
		{
			if(null != target)
			{
				for (int i = 0; i < numPages; i++)
				{
					GameObject go = new GameObject();
					go.transform.parent = target.transform;
					// Names carry the page and dot index. For example, pageIndex 1 and i 2 give
					// "Page.1.index.2".
					go.name = "Page." + pageIndex + ".index."+i;
					UISprite newCircle = go.AddComponent<UISprite>();
					newCircle.transform.localScale = new Vector3(dotSize,dotSize,1);
					newCircle.atlas = atlas;
					newCircle.depth = i;

					if(i == pageIndex)
					{
						newCircle.spriteName = filledCircle;
					}
					else
					{
						newCircle.spriteName = emptyCircle;
					}

					target.AddWidget(newCircle);
				}
			}

			// Destroys only this component, not its GameObject, so the built dots stay. It runs
			// even when target is null.
			GameObject.Destroy(this);
		}
	}
}
