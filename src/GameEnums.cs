/*
 * Shared enums and constants: bullet kinds used as pool keys, the game states, and several layer
 * values that all resolve to UIViewManager's layer constants. Effects, items and the player share
 * LAYER_SPRITE, while the background sits on LAYER_LONG. LanguageConfig holds four English tip
 * strings.
 */
namespace jalvoLia
{
    /// <summary>
    /// 子弹类型，对象池的键
    /// </summary>
    public enum BulletType
    {
        /// <summary>
        /// Values count up from 0 in declared order, so inserting a member shifts every later
        /// number.
        /// </summary>
        SmallBullet = 0,
        EnhancedSmallBullet,
        FireBall,
        GreenBall,
        Lase,
        Rocket,
        RocketBomb,
        Thunder,
        ThunderBomb
    }

    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// Numbered from 0 in this order, so casts to int depend on the order.
        /// </summary>
        Main = 0,
        Gaming,
        Pause,
        Pass,
        Fail,
        Result
    }

    /// <summary>
    /// 特效所在层
    /// </summary>
    public enum UILayerOrder
    {
        /// <summary>
        /// Aliases of one constant, so changing LAYER_SPRITE moves effects, items and the player
        /// together.
        /// </summary>
        Effect = UIViewManager.LAYER_SPRITE
    }

    /// <summary>
    /// 背景所在层，在主界面之下
    /// </summary>
    public enum BaseLayerEnum
    {
        BG = UIViewManager.LAYER_LONG
    }

    public static class EnumHelper
    {
        /// <summary>
        /// 道具所在层
        /// </summary>
        public enum LayerType
        {
            UI = UIViewManager.LAYER_SPRITE
        }
    }

    public static class Layer
    {
        /// <summary>
        /// 玩家所在层
        /// </summary>
        public const int Shoot = UIViewManager.LAYER_SPRITE;
    }

    public static class LanguageConfig
    {
        /// <summary>
        /// A fixed array of four strings, read by index.
        /// </summary>
        public static readonly string[] TIPS =
        {
            "Upgrade your firepower to destroy venoms faster",
            "Watch a video to triple your coins",
            "Coins keep coming while you are offline",
            "Hold your finger down to keep shooting"
        };
    }
}
