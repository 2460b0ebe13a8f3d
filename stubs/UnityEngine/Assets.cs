// Stand-in for Unity's asset types Sprite, Texture, Material, Shader and AudioClip (the engine cannot be had here):
// blank named assets with no pixels or samples. A blank sprite is 100 x 100 pixels (one unit at 100 pixels a unit).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; } = new Rect(0, 0, 100, 100);

        public Rect textureRect { get; } = new Rect(0, 0, 100, 100);
    }

    public class Texture : Object
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            var shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        public Shader shader { get; set; }
    }

    public class AudioClip : Object
    {
    }
}
