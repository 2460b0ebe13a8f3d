/*
 * Switches the lead shooter to Super on pickup. On timeout it switches to Change, passing whether
 * the leader is being touched at that moment.
 */
namespace jalvoLia
{
    public class ItemFastFireRate : ItemBase
    {
        protected override void OnClean()
        {
        }

        protected override void OnContinue()
        {
        }

        protected override void OnInit()
        {
        }

        protected override void OnPause()
        {
        }

        protected override void OnTimeOut()
        {
            bool isTouching = Singleton<PlayerManager>.Instance.IsLeaderTouch();
            Singleton<PlayerManager>.Instance.ChangeLeaderShooter(ShooterType.Change, false, isTouching);
        }

        protected override void OnTouchPlayer(Player player)
        {
            Singleton<PlayerManager>.Instance.ChangeLeaderShooter(ShooterType.Super, true, true);
        }
    }
}
