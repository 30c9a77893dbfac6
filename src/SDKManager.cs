/*
 * The game's single door to the platform SDK. It holds one ISDK: EditorSDK off the device,
 * AndroidSDK on Android (GoogleSDK in a Google Play build, compiled with GOOGLE_PLAY). Analytics
 * events go to the log. The user id arrives later through SDKHandler.
 */
using SoulEngine;
using UnityEngine;

public class SDKManager
{
	private const string ChannelKey = "CHANNEL";

	private readonly ISDK _sdk;

	public string UserId { get; set; }

	public bool HasUserId
	{
		get { return !string.IsNullOrEmpty(UserId); }
	}

	public SDKManager()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
#if GOOGLE_PLAY
			_sdk = new GoogleSDK();
#else
			_sdk = new AndroidSDK();
#endif
		}
		else
		{
			_sdk = new EditorSDK();
		}
	}

	public int GetAdsConfig()
	{
		return _sdk.GetAdsConfig();
	}

	public bool HasNotchInScreen()
	{
		return _sdk.hasNotchInScreen();
	}

	public void ShowAdsScene(string name)
	{
		_sdk.ShowAdsScene(name);
	}

	public bool IsShowAds(string name)
	{
		return _sdk.IsShowAds(name);
	}

	public void hideWithScene(string name)
	{
		_sdk.hideWithScene(name);
	}

	public void GetUserId()
	{
		_sdk.GetUserId();
	}

	public string GetChannelName()
	{
		return _sdk.GetMetaValue(ChannelKey);
	}

	public void Event(string name)
	{
		Log.Info("Event: " + name);
	}

	public void EventID(int id)
	{
		Log.Info("EventID: " + id);
	}

	public void EventResult(string level, string rank)
	{
		Log.Info("EventResult: level " + level + ", rank " + rank);
	}

	public void RankResult(string rank)
	{
		Log.Info("RankResult: " + rank);
	}

	public void Pay(string productId, string goods, string price, string order)
	{
		_sdk.pay(UserId, productId, goods, price, order);
	}

	public void ResetPay(string order)
	{
		_sdk.resetPay(order);
	}

	public void Vibrate(int time)
	{
		_sdk.vibrate(time);
	}

	public void ShareContext(string title, string text, string url, string icon)
	{
		_sdk.ShareContext(title, text, url, icon);
	}

	public bool CanShowWechatAds()
	{
		return _sdk.CanShowWechatAds();
	}

	public void GoWechatApp(string appid, string username)
	{
		_sdk.GoWechatApp(appid, username);
	}

	public bool IsShowSoulAds()
	{
		return _sdk.IsShowSoulAds();
	}

	public string GetSoulAdsInfo()
	{
		return _sdk.GetSoulAdsInfo();
	}

	public void GoAdsGame(string id)
	{
		_sdk.GoAdsGame(id);
	}

	public void SoulAdsShowReport(string id)
	{
		_sdk.SoulAdsShowReport(id);
	}
}
