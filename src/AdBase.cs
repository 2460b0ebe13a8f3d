/*
 * Default ad back end whose load and show methods do nothing. AdManager keeps one, calls SetDebug
 * and then Init with the collected AdArgs, and forwards load and show requests to it.
 */
namespace jalvoLia
{
    /// <summary>
    /// 广告SDK的基类，各平台的SDK重写这些方法
    /// </summary>
    public class AdBase
    {
        /// <summary>
        /// Set through SetDebug, which AdManager calls just before Init.
        /// </summary>
        protected bool _isDebug = false;

        public AdBase()
        {
        }

        public virtual void Init(AdArgs args)
        {
        }

        public virtual void SetDebug(bool isDebug)
        {
            _isDebug = isDebug;
        }

        public virtual void LoadBanner(string id)
        {
        }

        public virtual void LoadInterstitial(string id)
        {
        }

        public virtual void LoadVideo(string id)
        {
        }

        public virtual void ShowBanner(string id, string scene)
        {
        }

        public virtual void ShowInterstitial(string id, string scene)
        {
        }

        public virtual void ShowVideo(string id, string scene)
        {
        }
    }
}
