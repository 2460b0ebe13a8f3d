/*
 * Holds the callbacks for one kind of ad. OnLoad marks the id as ready in AdManager, and AdManager
 * stores the completion callback in _onComplete when it shows that ad. The other handlers do
 * nothing here and can be overridden.
 */
using System;

namespace jalvoLia
{
    /// <summary>
    /// 一类广告的回调处理，记录加载状态并保存展示结束的回调
    /// </summary>
    public class AdAction
    {
        public Action<bool> _onComplete;
        /// <summary>
        /// AdManager hands this listener to the back end through AdArgs.
        /// </summary>
        public AdEventListen _event;
        protected float _reloadTime = 10f;

        public AdAction()
        {
        }

        public virtual void OnLoad(string id)
        {
            Singleton<AdManager>.Instance.SetLoad(id, true);
        }

        public virtual void OnClick(string id)
        {
        }

        public virtual void OnShow(string id)
        {
        }

        public virtual void OnClose(string id)
        {
        }

        public virtual void OnError(string id, string msg)
        {
        }

        public virtual void OnReward(string id, string type, float cost)
        {
        }
    }
}
