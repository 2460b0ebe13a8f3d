// Stand-in for Unity's UnityEngine.UI layout groups and GraphicRaycaster (the engine cannot be had here): they keep
// their settings; nothing is laid out or raycast, since the start addresses UI objects by path.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
