/*
 * Enums for tween playback: play direction, when to disable or enable objects, and the input
 * events that can start playback.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse		= -1,
		Toggle		= 0,
		Forward		= 1,
	}

	public enum DisableCondition
	{
		/// <summary>
		/// Values mirror Direction: -1 pairs with Reverse, 1 with Forward, and 0 means no
		/// disabling.
		/// </summary>
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}

	public enum EnableCondition
	{
		DoNothing		= 0,
		EnableThenPlay	= 1,
	}

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
