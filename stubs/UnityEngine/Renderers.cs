// Stand-in for Unity's renderers (the engine cannot be had here): Renderer, SpriteRenderer, LineRenderer and
// ParticleSystemRenderer keep what the code sets; nothing is drawn. A SpriteRenderer starts with a blank sprite.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; } = new Sprite();

        public Color color { get; set; } = Color.white;

        public Vector2 size { get; set; } = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
