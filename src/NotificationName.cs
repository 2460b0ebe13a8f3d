/*
 * A table of string keys whose values are spelled the same as their names. They are grouped into
 * view names, per-view init and update keys, score and currency setters, game-state changes,
 * upgrade requests and tutorial steps. Because they are const, the values are copied into calling
 * code at compile time, so changing a value means rebuilding those callers.
 */
using UnityEngine;

public static class NotificationName
{
    /// <summary>
    /// MAIN and PROPERTY have the same strings as ProxyName.MAIN and ProxyName.PROPERTY, so the two
    /// compare equal wherever only the string is checked.
    /// </summary>
    public const string MAIN = "MAIN";
    public const string BATTLE = "BATTLE";
    public const string RESULT = "RESULT";
    public const string PROPERTY = "PROPERTY";
    public const string GRADE = "GRADE";
    public const string BACKGROUND = "BACKGROUND";
    public const string DIALOG = "DIALOG";
    public const string TUTORIAL = "TUTORIAL";
    public const string ITEM_TUTORIAL = "ITEM_TUTORIAL";
    public const string TEST = "TEST";

    /// <summary>
    /// Prefixed keys repeat a short key from above, but they are separate strings and nothing in
    /// the code links them.
    /// </summary>
    public const string MAIN_INIT = "MAIN_INIT";
    public const string MAIN_HIDE = "MAIN_HIDE";
    public const string MAIN_TIP_SET_ACTIVE = "MAIN_TIP_SET_ACTIVE";
    public const string MAIN_GET_OFFLINE = "MAIN_GET_OFFLINE";

    public const string PROPERTY_INIT = "PROPERTY_INIT";
    public const string PROPERTY_REFRESH_VIEW = "PROPERTY_REFRESH_VIEW";
    public const string PROPERTY_NEW_WEAPON_TIP = "PROPERTY_NEW_WEAPON_TIP";

    /// <summary>
    /// The prefix here is BG_, not BACKGROUND_, so a search for the longer prefix will not find
    /// these keys.
    /// </summary>
    public const string BG_INIT = "BG_INIT";
    public const string BG_CHANGE = "BG_CHANGE";
    public const string BG_ZOOM = "BG_ZOOM";
    public const string BG_MOVE = "BG_MOVE";

    public const string BATTLE_INIT = "BATTLE_INIT";
    public const string BATTLE_BOSSTIPS = "BATTLE_BOSSTIPS";
    public const string BATTLE_START_GAME = "BATTLE_START_GAME";
    public const string BATTLE_END_GAME = "BATTLE_END_GAME";
    public const string BATTLE_EXIT_GAME = "BATTLE_EXIT_GAME";
    public const string BATTLE_PASS_GAME = "BATTLE_PASS_GAME";
    public const string BATTLE_HIDE = "BATTLE_HIDE";
    public const string BATTLE_SET_PROGRESS = "BATTLE_SET_PROGRESS";
    public const string BATTLE_MARK = "BATTLE_MARK";
    public const string BATTLE_GAIN_ITEM = "BATTLE_GAIN_ITEM";
    public const string BATTLE_SET_PROGRESS_TIMER = "BATTLE_SET_PROGRESS_TIMER";
    public const string BATTLE_SET_ICE = "BATTLE_SET_ICE";
 

    /// <summary>
    /// CONTINUE_INIT, PASS_INIT and DIE_INIT have no matching short key among the names above.
    /// </summary>
    public const string CONTINUE_INIT = "CONTINUE_INIT";

    public const string RESULT_INIT = "RESULT_INIT";
    public const string PASS_INIT = "PASS_INIT";
    public const string DIE_INIT = "DIE_INIT";


    public const string DIALOG_OFFLINE = "DIALOG_OFFLINE";

    public const string TEST_INIT = "TEST_INIT";

    public const string TUTORIAL_GAMING_TIP = "TUTORIAL_GAMING_TIP";
    public const string TUTORIAL_OPEN_UPGAREDVIEW = "TUTORIAL_OPEN_UPGAREDVIEW";
    public const string TUTORIAL_UPGARED_POWER = "TUTORIAL_UPGARED_POWER";


    /// <summary>
    /// These setter keys have no area prefix.
    /// </summary>
    public const string SET_SCORE = "SET_SCORE";
    public const string SET_COIN = "SET_COIN";
    public const string SET_TEMPCOIN = "SET_TEMPCOIN";
    public const string SET_HEART = "SET_HEART";

    /// <summary>
    /// GAME_PASS and BATTLE_PASS_GAME are different strings, so a listener for one is not reached
    /// by the other.
    /// </summary>
    public const string GAME_MAIN = "GAME_MAIN";
    public const string GAME_START = "GAME_START";
    public const string GAME_PASS = "GAME_PASS";
    public const string GAME_FAIL = "GAME_FAIL";
    public const string GAME_CONTINUE = "GAME_CONTINUE";
    public const string GAME_RESULT = "GAME_RESULT";

    /// <summary>
    /// These keys use the PORPERTY spelling, so a search for PROPERTY_ misses them; each _FREE key
    /// pairs with the non-free key of the same stem.
    /// </summary>
    public const string MAIN_PORPERTY_UPGRADE = "MAIN_PORPERTY_UPGRADE";
    public const string WEAPON_PORPERTY_UPGRADE = "WEAPON_PORPERTY_UPGRADE";
    public const string COIN_PORPERTY_UPGRADE = "COIN_PORPERTY_UPGRADE";
    public const string MAIN_PORPERTY_UPGRADE_FREE = "MAIN_PORPERTY_UPGRADE_FREE";
    public const string WEAPON_PORPERTY_UPGRADE_FREE = "WEAPON_PORPERTY_UPGRADE_FREE";
    public const string COIN_PORPERTY_UPGRADE_FREE = "COIN_PORPERTY_UPGRADE_FREE";
    public const string PORPERTY_SHOW = "PORPERTY_SHOW";
    public const string PORPERTY_UPGRADE_FREE_FAIL = "PORPERTY_UPGRADE_FREE_FAIL";

    /// <summary>
    /// Stands apart from the TUTORIAL_ keys above, and its value is spelled the same as its name.
    /// </summary>
    public const string TUTORIAL_SET_STEP = "TUTORIAL_SET_STEP";
}
