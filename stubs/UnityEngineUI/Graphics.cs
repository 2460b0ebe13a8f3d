// Stand-in for Unity's UnityEngine.UI graphics (the engine cannot be had here): Graphic, Text, Image and RawImage
// keep what the code sets (text, colour, sprite, fill, texture); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual Material material { get; set; }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The size a sprite would give is not known here, so the size is left as it is.
        public virtual void SetNativeSize()
        {
        }
    }

    public class Text : Graphic
    {
        private const int FONT_SIZE = 14;

        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        // No font here: a plain estimate, half the font size per character.
        public virtual float preferredWidth
        {
            get { return _text.Length * FONT_SIZE * 0.5f; }
        }
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
