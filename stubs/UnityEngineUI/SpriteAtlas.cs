// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas (the engine cannot be had here): an atlas has no pictures here,
// so GetSprite gives a blank sprite carrying the name asked for.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>
        /// Unity gives null for a name the atlas lacks; here a sprite is always made.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            var sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }
}
