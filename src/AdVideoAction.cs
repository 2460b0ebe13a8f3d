/*
 * Rewarded video ad action: the constructor routes the load, click, show, close, error and reward
 * callbacks to these overrides. A reward only sets a flag. The close callback reads that flag,
 * reports success on the Unity main thread, clears it and requests the next video. An error
 * schedules a reload after the reload delay.
 */
using UnityEngine;

namespace jalvoLia
{
    public class AdVideoAction : AdAction
    {
        private bool _isReward = false;
        public AdVideoAction()
        {
            _event = new AdEventListen();
            _event.OnLoad = OnLoad;
            _event.OnClick = OnClick;
            _event.OnShow = OnShow;
            _event.OnClose = OnClose;
            _event.OnError = OnError;
            _event.OnReward = OnReward;
        }

        public override void OnLoad(string id)
        {
            base.OnLoad(id);

        }

        public override void OnClose(string id)
        {
            base.OnClose(id);

            // A video closed without a reward never calls _onComplete.
            if (_isReward)
            {
                if (_onComplete != null)
                {
					// Copied to a local because _isReward is cleared below, before the queued
					// delegate runs.
					var isReward = _isReward;
					UnityMainThreadDispatcher.Instance().Enqueue(() => {					
						_onComplete(isReward);
					});
                    
                }
            }
            _isReward = false;

            AdManager.Instance.LoadVideo("YOUR_VIDEO_AD_UNIT_ID");
        }

        public override void OnReward(string id, string type, float cost)
        {
            base.OnReward(id, type, cost);
            _isReward = true;
        }

        public override void OnError(string id, string msg)
        {
            base.OnError(id, msg);
            Timer.Register(_reloadTime, () =>
            {
                AdManager.Instance.LoadVideo("YOUR_VIDEO_AD_UNIT_ID");
            });
        }
	}
}
