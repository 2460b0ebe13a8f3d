/*
 * Loads the current level's entry into the ball manager and starts the balls on a one-second
 * timer. GameCommand calls SetLevelData at level start and hands Start to HideView as a callback.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class GameProxy : Proxy, IProxy
{
    private jalvoLia.BallManger _ballMgr;

    public GameProxy(string NAME)
        : base(NAME)
    {
        _ballMgr = jalvoLia.Singleton<jalvoLia.BallManger>.Instance;
    }

    public void Start()
    {
        Timer.Register(1f, _ballMgr.Start);
    }

    public void SetLevelData()
    {
        jalvoLia.Singleton<jalvoLia.GameJson>.Instance.InitABTest();
        int level = jalvoLia.GameGlobalData.CurLevel;
        var levelJson = jalvoLia.Singleton<jalvoLia.GameJson>.Instance.LevelJson;
        // Guards the level index: with a table of 10 entries, level 10 or higher logs an error and
        // leaves LevelType and the ball manager untouched.
        if (levelJson.Length <= level)
        {
            UnityEngine.Debug.LogError("levelJson is null:" + level);
            return;
        }
        LevelStruct levelData = levelJson[level];        
        jalvoLia.GameGlobalData.LevelType = (LevelType)levelData.Type;
        _ballMgr.Init(level, levelData);
    }
}//GameProxy
