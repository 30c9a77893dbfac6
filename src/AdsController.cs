/*
 * Turns an ad result into the game event that its placement stands for; the listeners get the
 * placement name and whether the ad was watched to the end.
 */
using System.Collections.Generic;
using SoulEngine;

public class AdsController
{
	private static readonly Dictionary<string, string> _events = new Dictionary<string, string>
	{
		{ AdsManager.ADS_get_skin, "Ads_GiftSkin" },
		{ AdsManager.ADS_pifushiwan, "Ads_TryPlaySkin" },
		{ AdsManager.ADS_jiagnlifanbei, "Ads_DoubleCoinAward" },
		{ AdsManager.ADS_kaijubianda, "Ads_BigHole" },
		{ AdsManager.ADS_ditushiwan, "Ads_TryPlayMap" },
		{ AdsManager.ADS_zailaiyiju, "Ads_ContinueGame" },
		{ AdsManager.ADS_jinbi, "Ads_FreeCoin" }
	};

	public void Handler(string name, bool success)
	{
		string evt;
		if (_events.TryGetValue(name, out evt))
		{
			EventControl.Dispatch(this, evt, name, success);
		}
	}
}
