/*
 * One delegate per ad event, each given the ad id. OnError adds a message, and OnReward adds a
 * type and an amount.
 */
using System;

namespace jalvoLia
{
    /// <summary>
    /// 广告SDK回调，类型与 MoPubManager 的事件一致
    /// </summary>
    public class AdEventListen
    {
        public Action<string> OnLoad;
        public Action<string> OnClick;
        public Action<string> OnShow;
        public Action<string> OnClose;
        public Action<string, string> OnError;
        public Action<string, string, float> OnReward;
    }
}
