/*
 * Sets the bullet damage factor to 2 and the enhanced flag on pickup, and restores 1 and false on
 * timeout. A duplicate pickup only restarts the timer, so the factor never goes above 2.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ItemEnhanceBulletDamage : ItemBase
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
            GameGlobalData.EnhanceBulletDamageFactor = 1f;
            GameGlobalData.IsPlayerBulletEnhanced = false;
        }

        protected override void OnTouchPlayer(Player player)
        {
            GameGlobalData.EnhanceBulletDamageFactor = 2f;
            GameGlobalData.IsPlayerBulletEnhanced = true;
        }
    }
}
