/*
 * Shows or hides up to four direction arrows on a list view as the list moves. UIListViewPanel
 * calls OnMoveRelative after each relative move; it computes a set of ShowArrowType flags,
 * activates each assigned arrow whose flag is set and deactivates the others. On Awake each
 * arrow's Animation component, where present, is enabled or disabled according to useAnimation.
 */
namespace EVDALIX.UI
{
	using EVDALIX.Tools;
	using UnityEngine;

	[AddComponentMenu("EVDALIX/GUI/ListView Arrow")]
	public class UIListViewArrow : UIBaseWidget
	{
		#region UnityEditor
		[SerializeField]
		protected GameObject leftArrow = null;
		[SerializeField]
		protected GameObject rightArrow = null;
		[SerializeField]
		protected GameObject topArrow = null;
		[SerializeField]
		protected GameObject bottomArrow = null;
		[SerializeField]
		protected bool useAnimation = true;
		#endregion

		/// <summary>
		/// Show类型
		/// </summary>
		public enum ShowArrowType
		{
			/// <summary>
			/// Values are single bits, so several directions can be combined with |.
			/// </summary>
			None = 0,
			Left = 1,
			Right = 2,
			Top = 4,
			Bottom = 8,
		};

		protected override void Awake()
		{ 
			base.Awake(); 
			
			SetAnimation(); 
		}

		private void SetAnimation()
		{
			SetAnimation(leftArrow);
			SetAnimation(rightArrow);
			SetAnimation(topArrow);
			SetAnimation(bottomArrow);
		}

		private void SetAnimation(GameObject arrow)
		{ 
			if (arrow == null) { return; } 
			Animation animation = arrow.GetComponent<Animation>(); 
			if (animation) { animation.enabled = useAnimation; }
		}

		public void OnMoveRelative(Vector3 relative) 
		{
			var arrowType = CalculationShowArrowType(relative);

			SetActiveArrow(leftArrow, IsArrowType(arrowType, ShowArrowType.Left));
			SetActiveArrow(rightArrow, IsArrowType(arrowType, ShowArrowType.Right));
			SetActiveArrow(topArrow, IsArrowType(arrowType, ShowArrowType.Top));
			SetActiveArrow(bottomArrow, IsArrowType(arrowType, ShowArrowType.Bottom));
		}

		/// <summary>
		/// True when every bit of checkType is set in arrowType; for example Left|Right (3)
		/// contains Right (2) but not Top (4).
		/// </summary>
		private bool IsArrowType(ShowArrowType arrowType, ShowArrowType checkType)
		{
			if ((arrowType & checkType) == checkType)
				return true;

			return false;
		}

		private void SetActiveArrow(GameObject arrow, bool active)
		{
			if (arrow == null)
				return;

			CommonTools.SetActive(arrow, active);
		}

		private ShowArrowType CalculationShowArrowType(Vector3 relative)
		{
			ShowArrowType arrowType = ShowArrowType.Left | ShowArrowType.Right;

			return arrowType;
		}
	}
}
