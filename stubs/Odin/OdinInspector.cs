// Stand-in for Sirenix Odin Inspector: editor attributes only (they change nothing at run time),
// and the serialized base classes as plain Unity bases.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector {
    /// <summary>
    /// Each attribute here only keeps its constructor arguments in public fields; in Odin these
    /// attributes take further options and steer how the inspector draws a member, which these
    /// plain classes do not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute {
        public string Name;
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute {
        public string GroupName; public float Order;
        public FoldoutGroupAttribute(string groupName, float order = 0) { GroupName = groupName; Order = order; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute {
        public string Condition; public object Value; public bool Animate;
        public ShowIfAttribute(string condition, bool animate = true) { Condition = condition; Animate = animate; }
        public ShowIfAttribute(string condition, object optionalValue, bool animate = true) { Condition = condition; Value = optionalValue; Animate = animate; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideIfAttribute : Attribute {
        public string Condition; public object Value; public bool Animate;
        public HideIfAttribute(string condition, bool animate = true) { Condition = condition; Animate = animate; }
        public HideIfAttribute(string condition, object optionalValue, bool animate = true) { Condition = condition; Value = optionalValue; Animate = animate; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LabelTextAttribute : Attribute {
        public string Text;
        public LabelTextAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class TableListAttribute : Attribute { }

    /// <summary>A plain MonoBehaviour here: the stand-in engine copies fields itself.</summary>
    public class SerializedMonoBehaviour : MonoBehaviour { }

    /// <summary>A plain ScriptableObject here.</summary>
    public class SerializedScriptableObject : ScriptableObject { }
}
