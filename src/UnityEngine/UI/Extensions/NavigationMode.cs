using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
 /// <summary>
 /// Auto is 0, the default for an unset field.
 /// </summary>
 public enum NavigationMode
 {
   /// <summary>
   /// Rendering order is used.
   /// </summary>
   Auto,
   
   /// <summary>
   /// User set and stored values are used. 
   /// </summary>
   Manual
 }
}
