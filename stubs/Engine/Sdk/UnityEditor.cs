// Stand-in for UnityEditor (used only by IconItemInspector.cs): custom-editor attributes, Editor, SerializedObject/Property
// over a target's fields by reflection, and EditorGUILayout.PropertyField recording what an inspector shows and taking edits.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomEditor : Attribute
    {
        public CustomEditor(Type inspectedType) : this(inspectedType, false) { }
        public CustomEditor(Type inspectedType, bool editorForChildClasses) { this.inspectedType = inspectedType; this.editorForChildClasses = editorForChildClasses; }
        public Type inspectedType { get; }
        public bool editorForChildClasses { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CanEditMultipleObjects : Attribute { }

    /// <summary>An inspector. target is typed object here (not UnityEngine.Object) so that inspectors of plain
    /// serializable classes, like IconItemInspector, compile.</summary>
    public class Editor
    {
        object m_Target;
        SerializedObject m_SerializedObject;

        public object target { get => m_Target; set { m_Target = value; m_SerializedObject = null; } }
        public SerializedObject serializedObject
        {
            get
            {
                if (m_Target == null) throw new ArgumentException("Editor has no target: serializedObject is unavailable.");
                return m_SerializedObject ?? (m_SerializedObject = new SerializedObject(m_Target));
            }
        }

        public virtual void OnInspectorGUI() { }

        /// <summary>The inspector for the object: the Editor subclass whose [CustomEditor] names its type (or a base
        /// type, when editorForChildClasses), else a plain Editor. Its OnEnable runs, as when Unity opens an inspector.</summary>
        public static Editor CreateEditor(object targetObject) => CreateEditor(targetObject, null);

        public static Editor CreateEditor(object targetObject, Type editorType)
        {
            if (targetObject == null) return null;
            editorType = editorType ?? FindEditorType(targetObject.GetType()) ?? typeof(Editor);
            var editor = (Editor)Activator.CreateInstance(editorType, true);
            editor.target = targetObject;
            for (Type t = editorType; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod("OnEnable", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(editor, BindingFlags.DoNotWrapExceptions, null, null, null); break; }
            }
            return editor;
        }

        static Type FindEditorType(Type inspected)
        {
            Type best = null;
            int bestDepth = int.MaxValue;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || (asm != typeof(Editor).Assembly && !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "UnityEngine"))) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.IsAbstract || !typeof(Editor).IsAssignableFrom(t)) continue;
                    foreach (CustomEditor ce in t.GetCustomAttributes<CustomEditor>(false))
                    {
                        int depth = Depth(inspected, ce.inspectedType);
                        if (depth >= 0 && depth < bestDepth && (depth == 0 || ce.editorForChildClasses)) { best = t; bestDepth = depth; }
                    }
                }
            }
            return best;
        }

        // How many steps up from t to its base b; -1 when b isn't t or one of its bases.
        static int Depth(Type t, Type b) { for (int d = 0; t != null; t = t.BaseType, d++) if (t == b) return d; return -1; }
    }

    /// <summary>The serialized fields of one object: FindProperty reads a field; edits go back with ApplyModifiedProperties.</summary>
    public class SerializedObject
    {
        readonly Dictionary<string, SerializedProperty> m_Properties = new Dictionary<string, SerializedProperty>();

        public SerializedObject(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            targetObject = obj;
        }

        public object targetObject { get; }

        public bool hasModifiedProperties { get { foreach (SerializedProperty p in m_Properties.Values) if (p.modified) return true; return false; } }

        /// <summary>The property over a serialized field (public, or marked [SerializeField]); null if there is none.</summary>
        public SerializedProperty FindProperty(string propertyPath)
        {
            if (propertyPath == null) return null;
            if (m_Properties.TryGetValue(propertyPath, out SerializedProperty p)) return p;
            for (Type t = targetObject.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(propertyPath, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(UnityEngine.SerializeField), true))) continue;
                p = new SerializedProperty(this, f);
                m_Properties[propertyPath] = p;
                return p;
            }
            return null;
        }

        /// <summary>Re-reads every found property from the object (edits not applied are dropped).</summary>
        public void Update() { foreach (SerializedProperty p in m_Properties.Values) p.Read(); }

        /// <summary>Writes the edited properties back into the object; true if any was written.</summary>
        public bool ApplyModifiedProperties()
        {
            bool any = false;
            foreach (SerializedProperty p in m_Properties.Values)
                if (p.modified) { p.Write(); any = true; }
            return any;
        }
    }

    public class SerializedProperty
    {
        readonly FieldInfo m_Field;
        object m_Value;
        internal bool modified;

        internal SerializedProperty(SerializedObject owner, FieldInfo field)
        {
            serializedObject = owner;
            m_Field = field;
            Read();
        }

        public SerializedObject serializedObject { get; }
        public string name => m_Field.Name;
        public string propertyPath => m_Field.Name;

        /// <summary>The value held (an edit shows here at once and reaches the object at ApplyModifiedProperties).</summary>
        public object boxedValue
        {
            get => m_Value;
            set
            {
                Type t = m_Field.FieldType;
                object v = value == null || t.IsInstanceOfType(value) ? value
                    : t.IsEnum ? Enum.ToObject(t, value) : Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
                if (Equals(v, m_Value)) return;
                m_Value = v;
                modified = true;
            }
        }

        public int intValue { get => Convert.ToInt32(m_Value); set => boxedValue = value; }
        public float floatValue { get => Convert.ToSingle(m_Value); set => boxedValue = value; }
        public string stringValue { get => m_Value as string; set => boxedValue = value; }

        /// <summary>For an enum field: the index of the value among the enum's declared values.</summary>
        public int enumValueIndex
        {
            get => Array.IndexOf(Enum.GetValues(m_Field.FieldType), m_Value);
            set => boxedValue = Enum.GetValues(m_Field.FieldType).GetValue(value);
        }

        internal void Read() { m_Value = m_Field.GetValue(serializedObject.targetObject); modified = false; }
        internal void Write() { m_Field.SetValue(serializedObject.targetObject, m_Value); modified = false; }

        public override string ToString() => name + " = " + (m_Value ?? "null");
    }

    public static class EditorGUILayout
    {
        /// <summary>The properties shown by PropertyField, in order (stand-in record of the inspector's contents).</summary>
        public static readonly List<SerializedProperty> drawn = new List<SerializedProperty>();

        /// <summary>What the user types into the shown fields, by property path: PropertyField takes it into the
        /// property as it draws that field, as the inspector's GUI event does (each edit is taken once).</summary>
        public static readonly Dictionary<string, object> edits = new Dictionary<string, object>();

        /// <summary>Shows the property's field and takes a pending edit of it; returns false (no children are expanded).</summary>
        public static bool PropertyField(SerializedProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            drawn.Add(property);
            if (edits.TryGetValue(property.propertyPath, out object value))
            {
                edits.Remove(property.propertyPath);
                property.boxedValue = value;
            }
            return false;
        }
    }
}
