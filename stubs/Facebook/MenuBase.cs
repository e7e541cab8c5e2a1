// Stand-in for the Facebook SDK example scenes' MenuBase: an immediate-mode GUI that draws
// nothing. A test "presses" a button by adding its label to PressedLabels, "types" into a field
// through TypedText, then calls OnGUI.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Example {
    public abstract class MenuBase : MonoBehaviour {
        /// <summary>Labels pressed by a test; Button(label) consumes one and answers true.</summary>
        public static readonly List<string> PressedLabels = new List<string>();
        /// <summary>Text a test typed into the field with this label.</summary>
        public static readonly Dictionary<string, string> TypedText = new Dictionary<string, string>();

        static MenuBase() { Engine.Resetting += () => { PressedLabels.Clear(); TypedText.Clear(); }; }

        public IResult LastResult { get; private set; }
        public string LastResponse { get; private set; } = string.Empty;

        /// <summary>Draws the menu once (Unity calls OnGUI; here a test does).</summary>
        public void OnGUI() => GetGui();

        protected abstract void GetGui();

        protected bool Button(string label) => PressedLabels.Remove(label);

        protected void LabelAndTextField(string label, ref string text) {
            if (TypedText.TryGetValue(label, out var typed)) text = typed;
        }

        protected void HandleResult(IResult result) {
            LastResult = result;
            LastResponse = result == null ? "Null Response"
                : !string.IsNullOrEmpty(result.Error) ? "Error Response: " + result.Error
                : result.Cancelled ? "Cancelled Response: " + result.RawResult
                : "Success Response: " + result.RawResult;
        }
    }
}
