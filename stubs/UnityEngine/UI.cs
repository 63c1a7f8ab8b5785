// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The scene's UI event system. An enabled one on an active object is EventSystem.current (as in
    /// Unity, a scene needs one); nothing is selected.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject => null;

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
    public abstract class Graphic : MonoBehaviour
    {
        Color colorValue = Color.white;

        public virtual Color color
        {
            get => colorValue;
            set => colorValue = value;
        }
    }

    public class Text : Graphic
    {
        string textValue = "";

        public virtual string text
        {
            get => textValue;
            set => textValue = value ?? "";
        }
    }

    public class Image : Graphic
    {
        float fillAmountValue = 1f;
        public Sprite sprite;

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get => fillAmountValue;
            set => fillAmountValue = Mathf.Clamp01(value);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
    }
}
