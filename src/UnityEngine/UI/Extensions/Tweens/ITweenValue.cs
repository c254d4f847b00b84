/*
 * Internal interface for tween targets: apply a percentage, duration, time-scale flag, validity
 * check, completion.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Tweens
{
	internal interface ITweenValue
	{
		void TweenValue (float floatPercentage);

		bool ignoreTimeScale { get; }
        float duration { get; }
		bool ValidTarget();
		void Finished ();
	}
}
