// Stand-in for TextMesh Pro's TMPro text (the library cannot be had here): TextMeshPro keeps its text and the
// sorting order of its renderer; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }
}
