/*
 * A field-only property attribute that stores a method name and a button width. The width starts
 * at kDefaultButtonWidth (150) and can be changed through ButtonWidth.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class InspectorButtonAttribute : PropertyAttribute
{
    public static float kDefaultButtonWidth = 150;

    public readonly string MethodName;

    /// <summary>
    /// Read once at construction, so later changes to kDefaultButtonWidth don't affect attributes
    /// that already exist.
    /// </summary>
    private float _buttonWidth = kDefaultButtonWidth;

    public InspectorButtonAttribute(string MethodName)
    {
        this.MethodName = MethodName;
    }

    public float ButtonWidth
    {
        get
        {
            return _buttonWidth;
        }
        set
        {
            _buttonWidth = value;
        }
    }
}
