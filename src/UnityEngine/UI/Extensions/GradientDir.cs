/*
 * Enum of four gradient directions: vertical, horizontal and two diagonals.
 */
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public enum GradientDir
	{
		Vertical,
		Horizontal,
		DiagonalLeftToRight,
		DiagonalRightToLeft
	}
}
