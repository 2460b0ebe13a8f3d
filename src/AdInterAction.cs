/*
 * Interstitial ad action: the constructor routes every ad listener callback to its own overrides.
 * Closing the ad reports completion and requests the next interstitial. An error asks the base's
 * reload delay to pass before loading again.
 */
using UnityEngine;

namespace jalvoLia
{
    public class AdInterAction : AdAction
    {

        public AdInterAction()
        {
            _event = new AdEventListen();
            _event.OnLoad = OnLoad;
            _event.OnClick = OnClick;
            _event.OnShow = OnShow;
            _event.OnClose = OnClose;
            _event.OnError = OnError;
        }

        public override void OnLoad(string id)
        {
            base.OnLoad(id);
        }

        public override void OnClose(string id)
        {
            base.OnClose(id);

            if (_onComplete != null)
            {
                // Completion is always reported as true here, since a close is the only outcome
                // that reaches this call.
                _onComplete(true);
            }


            AdManager.Instance.LoadInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }

        public override void OnError(string id,string msg)
        {
            base.OnError(id,msg);
            Timer.Register(_reloadTime, () =>
            {
                AdManager.Instance.LoadInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
            });
        }
	}
}
