using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Various trigger conditions.
	/// </summary>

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

	/// <summary>
	/// Where to start tweening from.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values act as signs: -1 reverse, 0 toggle, 1 forward.
		/// </summary>
		Reverse = -1,
		Toggle  =  0,
		Forward =  1,
	}

	/// <summary>
	/// What to do with this object(s) when the animation completes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction: -1 after reverse, 1 after forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable        =  0,
		DisableAfterForward =  1,
	}

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
