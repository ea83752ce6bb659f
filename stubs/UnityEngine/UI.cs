// Stand-in for Unity's UI: images, buttons and sliders that hold their sprites and values.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite selectedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        Image target;
        public SpriteState spriteState;

        // The Image that the selectable draws with: the one set, else the one on its object.
        public Image image { get => target ? target : GetComponent<Image>(); set => target = value; }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float slider_value;
        public float minValue = 0f;
        public float maxValue = 1f;
        public float value { get => slider_value; set => slider_value = Mathf.Clamp(value, minValue, maxValue); }
    }
}
