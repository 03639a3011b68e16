// Stand-in for the Unity engine (UnityEngine.UI): UI components that hold their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        // No font metrics here: about half the font size per character.
        public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic { }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour { }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public MovementType movementType = MovementType.Elastic;
    }
}
