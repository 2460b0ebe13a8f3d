/*
 * Sets up the PureMVC facade as a lazily created singleton and fills its model and controller.
 * Model setup registers three proxies under fixed names. Controller setup maps sixteen
 * notification names onto three command types, so sending one of those names runs the matching
 * command. Proxy and command lookups elsewhere depend on these exact strings, spelling included.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ApplicationFacade : Facade
{

    protected ApplicationFacade()
    {

    }


    static ApplicationFacade()
    {

    }

    public static IFacade Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both passed the outer test from each building
            // a facade.
            if (m_instance == null)
            {
                lock (m_staticSyncRoot)
                {
                    if (m_instance == null)
                        m_instance = new ApplicationFacade();
                }
            }

            return m_instance;
        }
    }

    protected override void InitializeFacade()
    {
        base.InitializeFacade();

    }

    protected override void InitializeModel()
    {
        base.InitializeModel();

        // Proxies are retrieved by these name strings, so renaming one here breaks every lookup
        // that uses the old name.
        RegisterProxy(new GameProxy("GAMING"));

        RegisterProxy(new jalvoLia.MainProxy("MAIN"));
        RegisterProxy(new jalvoLia.PropertyProxy("PROPERTY"));
    }

    // 初始化Controller层
    protected override void InitializeController()
    {
        base.InitializeController();


        // One command type serves several notification names; the variable is reassigned below so
        // each group of names maps to its own type.
        System.Type typeOfClass = typeof(jalvoLia.GameCommand);

        RegisterCommand("GAME_MAIN", typeOfClass);
        RegisterCommand("GAME_START", typeOfClass);
        RegisterCommand("GAME_PASS", typeOfClass);
        RegisterCommand("GAME_FAIL", typeOfClass);
        RegisterCommand("GAME_CONTINUE", typeOfClass);
        RegisterCommand("GAME_RESULT", typeOfClass);
        RegisterCommand("GAME_AD_UPGRADE", typeOfClass);

        typeOfClass = typeof(jalvoLia.PropertyCommand);

        RegisterCommand("MAIN_PORPERTY_UPGRADE", typeOfClass);
        RegisterCommand("WEAPON_PORPERTY_UPGRADE", typeOfClass);
        RegisterCommand("COIN_PORPERTY_UPGRADE", typeOfClass);
        RegisterCommand("MAIN_PORPERTY_UPGRADE_FREE", typeOfClass);
        RegisterCommand("WEAPON_PORPERTY_UPGRADE_FREE", typeOfClass);
        RegisterCommand("COIN_PORPERTY_UPGRADE_FREE", typeOfClass);
        RegisterCommand("PORPERTY_SHOW", typeOfClass);
        RegisterCommand("PORPERTY_UPGRADE_FREE_FAIL", typeOfClass);

        typeOfClass = typeof(jalvoLia.TutorialCommand);
        RegisterCommand("TUTORIAL_SET_STEP", typeOfClass);
    }
}
