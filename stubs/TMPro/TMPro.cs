// Stand-in for TextMesh Pro: text components that hold their text.
namespace TMPro {
    public class TMP_Text : UnityEngine.UI.MaskableGraphic {
        public string text = "";
    }
    public class TextMeshPro : TMP_Text { }
}
