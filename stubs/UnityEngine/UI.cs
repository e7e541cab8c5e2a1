// Stand-in for UnityEngine.UI: UI components as state holders (no layout, no drawing). A tap is
// the Button's OnPointerClick, which a disabled, inactive or not interactable Button ignores.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Graphic : UIBehaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
        /// <summary>
        /// Does nothing in this stub, whereas Unity's SetNativeSize resizes the RectTransform to
        /// the graphic's own size.
        /// </summary>
        public void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// eventData is not read, so any pointer button counts, whereas Unity's Button reacts only
        /// to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class InputField : Selectable {
        public string text = "";
    }

    public class ScrollRect : UIBehaviour {
        public Vector2 velocity;
    }

    public class CanvasScaler : UIBehaviour {
        public float matchWidthOrHeight;
    }

    public class ContentSizeFitter : UIBehaviour { }
    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100); }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
