/*
 * View name keys whose values are spelled the same as their names. Each is a short
 * NotificationName key plus _VIEW, so none equals a NotificationName or ProxyName string.
 */
using UnityEngine;

public static class UINameConst
{
    public const string MAIN_VIEW = "MAIN_VIEW";
    public const string BATTLE_VIEW = "BATTLE_VIEW";
    public const string RESULT_VIEW = "RESULT_VIEW";
    public const string PROPERTY_VIEW = "PROPERTY_VIEW";
    public const string GRADE_VIEW = "GRADE_VIEW";
    public const string BACKGROUND_VIEW = "BACKGROUND_VIEW";
    public const string DIALOG_VIEW = "DIALOG_VIEW";
    public const string TUTORIAL_VIEW = "TUTORIAL_VIEW";
    public const string TEST_VIEW = "TEST_VIEW";
}
