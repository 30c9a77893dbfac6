/*
 * Stands in for the native SDK inside the editor so that ad, share and cross-promotion flows run
 * without a device. Every ad is reported enabled and ready, and showing one immediately feeds a
 * callback back through SDKHandler. The other calls log their arguments or return fixed values.
 */
using SoulEngine;
using SoulSDK;
using System.Collections.Generic;
using UnityEngine;

public class EditorSDK : ISDK
{
	/// <summary>
	/// 1 lies inside AdsManager's 0 to 2 range, so the ad type is never None in the editor.
	/// </summary>
	public int GetAdsConfig()
	{
		return 1;
	}

	public bool hasNotchInScreen()
	{
		return true;
	}

	public void hideWithScene(string name)
	{
		Debug.Log("hide ads " + name);
	}

	public bool IsShowAds(string name)
	{
		return true;
	}

	public void ShowAdsScene(string name)
	{
		Debug.Log("show ads " + name);
		// Builds the JSON with AdsBackInfo's field names: showing "jinbi" sends
		// {"senceName":"jinbi","adsType":"inters"}, and the type is always inters.
		UnitySingleton<SDKHandler>.Instance.AdsCallback(string.Concat(new string[]
		{
			"{\"senceName\":\"",
			name,
			"\",\"adsType\":\"",
			"inters",
			"\"}"
		}));
	}

	public void vibrate(int time)
	{
	}

	public void pay(string userId, string productID, string goods, string price, string order)
	{
		Debug.Log(string.Format("pay productID:{0} -- goods:{1}", productID, goods));
	}

	public void resetPay(string order)
	{
		Debug.Log(string.Format("resetPay order:{0}", order));
	}

	public string GetMetaValue(string name)
	{
		// Returns the same fixed text for every name.
		return "alnodex";
	}

	public void ShareImage(string image)
	{
		Debug.Log("分享：" + image);
	}

	public void ShareContext(string title, string context, string url, string icon)
	{
		Debug.Log(string.Concat(new string[]
		{
			"分享：",
			title,
			",",
			context
		}));
	}

	public void ShareChannel(string image, string title, string context, string url, string icon)
	{
	}

	public void GetUserId()
	{
	}

	public bool CanShowWechatAds()
	{
		return true;
	}

	public void GoWechatApp(string appid, string username)
	{
	}

	public bool IsShowSoulAds()
	{
		return true;
	}

	public void GoAdsGame(string id)
	{
		Debug.Log("go game " + id);
	}

	public void SoulAdsShowReport(string id)
	{
		Debug.Log("report show ads " + id);
	}

	/// <summary>
	/// Serialises two sample SoulAdsItem entries, with weights "20" and "200", through JsonUtility
	/// as an object holding a data array.
	/// </summary>
	public string GetSoulAdsInfo()
	{
		SoulAdsList soulAdsList = new SoulAdsList();
		soulAdsList.data = new List<SoulAdsItem>();
		soulAdsList.data.Add(new SoulAdsItem
		{
			game_name = "平衡球",
			video_url = "http://localhost/HEFramework/Game1.mp4",
			id = "go test ball",
			weight = "20"
		});
		soulAdsList.data.Add(new SoulAdsItem
		{
			game_name = "黑洞",
			video_url = "http://localhost/HEFramework/Game2.mp4",
			id = "go test hole",
			weight = "200"
		});
		string text = JsonUtility.ToJson(soulAdsList);
		Debug.Log(text);
		return text;
	}
}
