/*
 * The WeChat mini-program link of the menu: its picture when the SDK offers the link, and the jump
 * to it, after which the reward is given.
 */
namespace BlackHole
{
    using SoulEngine;
    using UnityEngine;

    public class WechatAdsManager : UnitySingleton<WechatAdsManager>
    {
        public string AppId = "wxlink";
        public string UserName = "gh_blackhole";

        /// <summary>
        /// Null when the SDK offers no link.
        /// </summary>
        public Texture GetAdsTexture()
        {
            if (!Singleton<SDKManager>.Instance.CanShowWechatAds())
            {
                return null;
            }
            return Resources.Load<Texture2D>("WechatAds");
        }

        public void GoWechatApp(System.Action onReward)
        {
            Singleton<SDKManager>.Instance.GoWechatApp(AppId, UserName);
            onReward();
        }
    }
}
