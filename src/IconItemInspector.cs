/*
 * Custom Unity inspector that draws the count, rewardTimes and type fields of the inspected
 * objects through serialized properties, and allows editing several objects at once.
 */
using UnityEditor;

[CustomEditor(typeof(IconItem), true)]
[CanEditMultipleObjects]
public class IconItemInspector : Editor
{
	IconItem icon;
	SerializedProperty 
		cProperty, 
		rewardTimeProperty,
		typeProperty;
	/// <summary>
	/// The lookups use the serialized field names as strings, so renaming a field in IconItem makes
	/// FindProperty return null for it.
	/// </summary>
	void OnEnable()
	{
		cProperty = serializedObject.FindProperty("count");
		rewardTimeProperty = serializedObject.FindProperty("rewardTimes");
		typeProperty = serializedObject.FindProperty("type");
	}

	public override void OnInspectorGUI()
	{
        if(this.target == null) {
			return;
		}
		icon = (IconItem)target;

		label();
	}

	void label()
	{
		// Update pulls current values before drawing, and ApplyModifiedProperties writes edits
		// back, which also records them for undo.
		serializedObject.Update();
		
		EditorGUILayout.PropertyField(cProperty);
		EditorGUILayout.PropertyField(rewardTimeProperty);
		EditorGUILayout.PropertyField(typeProperty);
		serializedObject.ApplyModifiedProperties();
	}
}
