/*
 * The SDK's cross-promotion list: games to show, each with a weight for the random pick.
 */
namespace SoulSDK
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SoulAdsList
    {
        public List<SoulAdsItem> data;
    }

    [Serializable]
    public class SoulAdsItem
    {
        public string game_name;
        public string video_url;
        public string id;
        public string weight;
    }
}
