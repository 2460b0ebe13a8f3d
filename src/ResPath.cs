/*
 * Holds string keys for loading assets: UI view prefabs, item, venom, player and bullet prefabs,
 * atlases, sound clip names and effect prefabs. Paths containing a folder are relative to a
 * Resources folder. For example, VenomBlaster passes BLASTER_EXPLO to Resources.Load. Bare names
 * such as "Coin", "Ball" or the sound names are looked up by name wherever they are used. The
 * class holds only constants and two arrays, so renaming an asset means changing its string here.
 */
namespace jalvoLia
{
    public static class ResPath
    {
        #region View预制体路径
        /// <summary>
        /// View prefab paths, all under GameUI. They are loaded by whatever opens each view.
        /// </summary>
        public const string BALLTE_VIEW = "GameUI/BattleView";
        public const string MAIN_VIEW = "GameUI/MainView";
        public const string RESULT_VIEW = "GameUI/ResultView";
        public const string BACKGROUND_VIEW = "GameUI/BackgroundView";
        public const string PROPERTY_VIEW = "GameUI/PropertyView";
        public const string GRADE_VIEW = "GameUI/GradeView";
        public const string DIALOG_VIEW = "GameUI/DialogView";
        public const string TUTORIAL_VIEW = "GameUI/TutorialView";
        public const string TEST_VIEW = "GameUI/TestView";
        #endregion

        #region 物体预制体路径

        // 飞行物品
        public const string BATTLE_COIN = "Coin";
        /// <summary>
        /// Item prefab path for the floating coin. Unlike BATTLE_COIN above, it is a full path.
        /// </summary>
        public const string FLOATCOIN = "GameObject/Item/FloatCoin";
        /// <summary>
        /// A bare key with no folder. It is used as it stands.
        /// </summary>
        public const string SBULLETITEM = "SBULLETITEM";

        // 道具
        public const string ITEM_WEAKEN_VENOM = "GameObject/Item/ItemWeakenVenom";
        /// <summary>
        /// Item prefabs in the same folder as ITEM_WEAKEN_VENOM. ITEM_LIST below gathers all seven.
        /// </summary>
        public const string ITEM_FAST_FIRERATE = "GameObject/Item/ItemFastFireRate";
        public const string ITEM_ENHANCED_BULLET_DAMAGE = "GameObject/Item/ItemEnhancedBulletDamage";
        public const string ITEM_COIN_BULLET = "GameObject/Item/ItemCoinBullet";
        public const string ITEM_SLOW_PLAYER = "GameObject/Item/ItemSlowPlayer";
        public const string ITEM_ENHANCE_VENOM = "GameObject/Item/ItemEnhanceVenom";
        public const string ITEM_EXPAND_VENOM = "GameObject/Item/ItemExpandVenom";

        // 障碍物
        public const string BARRIER = "Ball";

        // 毒液
        public const string VENOM_0 = "GameObject/Venom/Venom0";
        /// <summary>
        /// Six background sprites in the game atlas folder. Valid indexes run from 0 to 5, so code
        /// that picks one by number must keep the index within that range.
        /// </summary>
        public static readonly string[] BACKGROUNDS = new string[] {
            "GameAtlas/background_1",
            "GameAtlas/background_2",
            "GameAtlas/background_3",
            "GameAtlas/background_4",
            "GameAtlas/background_5",
            "GameAtlas/background_6"
        };
        /// <summary>
        /// Venom variant prefabs share the Venom folder with VENOM_0. VENOM_BLASTER is the prefab
        /// that VenomBlaster is expected to sit on.
        /// </summary>
        public const string VENOM_HEALER = "GameObject/Venom/VenomHealer";
        public const string VENOM_SLOWER = "GameObject/Venom/VenomSlower";
        public const string VENOM_SPAWNER = "GameObject/Venom/VenomSpawner";
        public const string VENOM_TRACKER = "GameObject/Venom/VenomTracker";
        public const string VENOM_REGENERATIONER = "GameObject/Venom/VenomRegenerationer";
        public const string VENOM_SPLASHER = "GameObject/Venom/VenomSplasher";
        public const string VENOM_SPRINTER = "GameObject/Venom/VenomSprinter";
        public const string VENOM_BLASTER = "GameObject/Venom/VenomBlaster";

        /// <summary>
        /// Kept apart from the variant list above. It is still a venom prefab in the same folder.
        /// </summary>
        public const string VENOM_OBSTACLE = "GameObject/Venom/VenomObstacle";

        // UI
        public const string UI_ITEM_ICON = "GameObject/UI/ItemIcon";

        // 玩家
        public const string PLAYER = "GameObject/Player/Player";
        /// <summary>
        /// A format string: {0} must be filled, for example with string.Format(WEAPON, 2), which
        /// gives "GameObject/Player/Weapon_2".
        /// </summary>
        public const string WEAPON = "GameObject/Player/Weapon_{0}";
        /// <summary>
        /// Item prefab paths in the order declared above, so index 0 is the weaken item and index 6
        /// the expand item. The array is static but not readonly, so any code can replace or edit
        /// it.
        /// </summary>
        public static string[] ITEM_LIST = new string[] {
        ResPath.ITEM_WEAKEN_VENOM,
        ResPath.ITEM_FAST_FIRERATE,
        ResPath.ITEM_ENHANCED_BULLET_DAMAGE,
        ResPath.ITEM_COIN_BULLET,
        ResPath.ITEM_SLOW_PLAYER,
        ResPath.ITEM_ENHANCE_VENOM,
        ResPath.ITEM_EXPAND_VENOM,
        };
        #endregion

        #region 图片
        /// <summary>
        /// Sprite atlas paths, loaded from the same GameAtlas folder as the backgrounds.
        /// </summary>
        public const string WEAPONATLAS = "GameAtlas/WeaponAtlas";
        public const string MAINATLAS = "GameAtlas/MainAtlas";
        #endregion

        #region 声音
        /// <summary>
        /// Audio clip names with no folder. Each string must match a clip's name exactly.
        /// </summary>
        public const string BGM_MIAN = "bgm_1";
        public const string SOUND_COIN = "coin";
        public const string SOUND_DIE = "die";
        public const string SOUND_LEVELGRADE = "levelGrade";
        public const string SOUND_WIN = "win";
        public const string SOUND_MAIN_HIT = "hit";
        /// <summary>
        /// The constant suffix does not always match the clip name: SOUND_WEAPON_5 refers to "fu7".
        /// Always read the string value, not the constant name.
        /// </summary>
        public const string SOUND_WEAPON_1 = "fu1";
        public const string SOUND_WEAPON_2 = "fu2";
        public const string SOUND_WEAPON_3 = "fu3";
        public const string SOUND_WEAPON_4 = "fu4";
        public const string SOUND_WEAPON_5 = "fu7";
        /// <summary>
        /// Venom death sounds, numbered one to five to match their clip names.
        /// </summary>
        public const string SOUND_VENOM_DIE_1 = "bd1";
        public const string SOUND_VENOM_DIE_2 = "bd2";
        public const string SOUND_VENOM_DIE_3 = "bd3";
        public const string SOUND_VENOM_DIE_4 = "bd4";
        public const string SOUND_VENOM_DIE_5 = "bd5";
        public const string SOUND_BOSS_TIPS = "boss";

        #endregion

        #region 特效
        /// <summary>
        /// Effect prefab paths under GameEffect. The four bomb effects are kept as separate
        /// constants, not as an array.
        /// </summary>
        public const string BOMB_EFFECT_1 = "GameEffect/main_boom";
        public const string BOMB_EFFECT_2 = "GameEffect/main_boom_1";
        public const string BOMB_EFFECT_3 = "GameEffect/main_boom_2";
        public const string BOMB_EFFECT_4 = "GameEffect/main_boom_3";
        public const string UPGRADE = "GameEffect/upGradeEff";
        public const string SOMKE = "GameEffect/smoke";
        /// <summary>
        /// Hit effects numbered 0 to 4. HIT_EFFECT_1 points to a differently named prefab than the
        /// others.
        /// </summary>
        public const string HIT_EFFECT_0 = "GameEffect/hiteff_0";
        public const string HIT_EFFECT_1 = "GameEffect/weapon2_bomb";
        public const string HIT_EFFECT_2 = "GameEffect/hiteff_1";
        public const string HIT_EFFECT_3 = "GameEffect/hiteff_2";
        public const string HIT_EFFECT_4 = "GameEffect/hiteff_3";
        #endregion

        /// <summary>
        /// Loaded as a ParticleSystem by VenomBlaster.Exploding, so this prefab must carry that
        /// component at its root.
        /// </summary>
        public const string BLASTER_EXPLO = "GameEffect/BlasterExplo";

        //子弹
        public const string BULLET_SMALL = "GameObject/Bullet/SmallBullet";
        /// <summary>
        /// Bullet prefab paths. The rocket and thunder entries each have a second prefab for their
        /// bomb or net stage.
        /// </summary>
        public const string BULLET_SMALL_ENHANCED = "GameObject/Bullet/SmallBulletEnhanced";
        public const string BULLET_GREEN_BALL = "GameObject/Bullet/GreenBallBullet";
        public const string BULLET_FIRE_BULLET = "GameObject/Bullet/FireBullet";
        public const string BULLET_LASER = "GameObject/Bullet/LaserBullet";
        public const string BULLET_ROCKET = "GameObject/Bullet/RocketBullet";
        public const string BULLET_ROCKET_BOMB = "GameObject/Bullet/RocketBombBullet";
        public const string BULLET_THUNDER = "GameObject/Bullet/ThunderBullet";
        public const string BULLET_THUNDER_NET = "GameObject/Bullet/ThunderBombBullet";
        /// <summary>
        /// Lives under GameUI like the views, although it is declared in this section.
        /// </summary>
        public const string UI_WEAPON_ITEM = "GameUI/UIWeaponItem";
    }
}
