/*
 * While in effect, sets IsPlayerCoinBullet, which makes CoinManager.SpawnFloatCoin triple coin
 * amounts, and shows the player's coin-bullet visual. The timeout clears both.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ItemCoinBullet : ItemBase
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
            GameGlobalData.IsPlayerCoinBullet = false;
            // _target is still the player from pickup, because ProcessTimeOut clears it only after
            // this hook.
            _target.ShowCoinBulletCoin(false);
        }

        protected override void OnTouchPlayer(Player player)
        {
            GameGlobalData.IsPlayerCoinBullet = true;
            player.ShowCoinBulletCoin(true);
            _target = player;
        }
    }
}
