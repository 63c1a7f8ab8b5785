// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>
    /// The scene's UI event system. An enabled one on an active object is EventSystem.current (as in
    /// Unity, a scene needs one); nothing is selected unless the host selects it.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        GameObject selected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject => selected;

        public GameObject firstSelectedGameObject { get; set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
        }

        public bool IsPointerOverGameObject() => false;

        void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        void OnDisable()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A drawn UI element; a GameObject holds at most one.</summary>
    public abstract class Graphic : UIBehaviour
    {
        Color colorValue = Color.white;
        public bool raycastTarget = true;

        public virtual Color color
        {
            get => colorValue;
            set => colorValue = value;
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        string textValue = "";
        public int fontSize = 14;

        public virtual string text
        {
            get => textValue;
            set => textValue = value ?? "";
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled,
        }

        float fillAmountValue = 1f;
        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
        public bool fillClockwise = true;

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get => fillAmountValue;
            set => fillAmountValue = Mathf.Clamp01(value);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }
}
