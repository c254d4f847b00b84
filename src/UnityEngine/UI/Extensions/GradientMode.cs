/*
 * Enum that selects whether a gradient applies globally or locally.
 */
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public enum GradientMode
	{
		Global,
		Local
	}
}
