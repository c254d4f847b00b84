/*
 * Field attribute that stores a method name and a button width, which starts from the shared
 * default.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class InspectorButtonAttribute :
    UnityEngine.PropertyAttribute
{
    /// <summary>
    /// Public and writable; a change affects only attributes constructed after it.
    /// </summary>
    public static float kDefaultButtonWidth = 80;

    public readonly string MethodName;
    private float _buttonWidth = kDefaultButtonWidth;

    public float ButtonWidth
    {
        get { return _buttonWidth; }
        set { _buttonWidth = value; }
    }

    public InspectorButtonAttribute(string MethodName)
    {
        this.MethodName = MethodName;
    }
}
