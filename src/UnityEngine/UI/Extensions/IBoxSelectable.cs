/*
 * Interface for box-selectable items: two selection flags plus their Transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;

namespace UnityEngine.UI.Extensions
{
	public interface IBoxSelectable
	{
		bool selected { get; set; }
		bool preSelected { get; set; }
		Transform transform { get; }
    }
}
