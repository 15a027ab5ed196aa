using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
namespace Mimenia.SDK.Tools
{
	[CustomPropertyDrawer(typeof(ReadOnlyAttribute), true)]
	public class ReadOnlyDrawer : PropertyDrawer
	{
		public override float GetPropertyHeight(SerializedProperty property, GUIContent label)
		{
			return EditorGUI.GetPropertyHeight(property, label, true);
		}

		public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
		{
			var att = attribute as ReadOnlyAttribute;
			GUI.enabled = false;
			EditorGUI.PropertyField(position, property, new GUIContent(att.DisplayName ?? label.text), true);
			GUI.enabled = true;
		}
	}
}
#endif

namespace Mimenia.SDK.Tools
{
	public class ReadOnlyAttribute : PropertyAttribute
	{
		public string DisplayName;

		public ReadOnlyAttribute(string _customName = null)
		{
			DisplayName = _customName;
		}
	}
}

public class BitMaskAttribute : PropertyAttribute
{
	public Type propType;

	public BitMaskAttribute(Type aType)
	{
		propType = aType;
	}
}

public class EnumFlags : PropertyAttribute {}

public class HideInEditorAttribute : PropertyAttribute {}

public class HideInPlayAttribute : PropertyAttribute {}

[AttributeUsage(AttributeTargets.Field)]
public class VectorPositionerAttribute : PropertyAttribute {}

public class ConditionVisibleAttribute : PropertyAttribute
{
    public readonly string fieldName;
    public readonly string[] fieldValue;

    public ConditionVisibleAttribute(string _fieldName, params string[] _fieldValue)
    {
        fieldName = _fieldName;
        fieldValue = _fieldValue;
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class ExpressionArgumentAttribute : System.Attribute {
	public string Key;
	public string Tooltip;
	public double DefaultValue;

	public ExpressionArgumentAttribute(string _key, double _value = 0, string _tooltip = "") {
		Key = _key;
		DefaultValue = _value;
		Tooltip = _tooltip;
	}
}
