/*
 * ISDK variant that reaches the same native SDK class as AndroidSDK for ads, notch detection and
 * vibration, but answers meta-data, share and cross-promotion calls locally. Ads therefore behave
 * as on AndroidSDK. GetMetaValue yields an empty string, the promotion checks return false and the
 * promotion list is the text "[]".
 */
using UnityEngine;

public class GoogleSDK : ISDK
{
	public static AndroidJavaObject sJavaObject;

	public static AndroidJavaClass sJavaClass;

	private AndroidJavaClass mSoulSDKClass;

	/// <summary>
	/// Fetches the current activity once, as AndroidSDK does; no method here passes it on to native
	/// code.
	/// </summary>
	static GoogleSDK()
	{
		GoogleSDK.sJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		GoogleSDK.sJavaObject = GoogleSDK.sJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public GoogleSDK()
	{
		this.mSoulSDKClass = new AndroidJavaClass("com.alnodex.SoulSdk");
	}

	public void ShowAdsScene(string name)
	{
		this.mSoulSDKClass.CallStatic("showAdsWithScene", new object[]
		{
			name
		});
	}

	public int GetAdsConfig()
	{
		return this.mSoulSDKClass.CallStatic<int>("getAdsServerConfig", new object[0]);
	}

	public bool IsShowAds(string name)
	{
		return this.mSoulSDKClass.CallStatic<bool>("isAdsReady", new object[]
		{
			name
		});
	}

	public void hideWithScene(string name)
	{
		this.mSoulSDKClass.CallStatic("hideWithScene", new object[]
		{
			name
		});
	}

	public bool hasNotchInScreen()
	{
		Debug.Log("android has not in screen");
		return this.mSoulSDKClass.CallStatic<bool>("hasNotchInScreen", new object[0]);
	}

	public void vibrate(int time)
	{
		Debug.Log("vibrate " + time);
		// The duration is sent as a string, as in AndroidSDK.
		this.mSoulSDKClass.CallStatic("vibrate", new object[]
		{
			time.ToString()
		});
	}

	public void pay(string userId, string productID, string goods, string price, string order)
	{
	}

	public void resetPay(string order)
	{
	}

	public string GetMetaValue(string name)
	{
		return string.Empty;
	}

	public void ShareImage(string image)
	{
	}

	public void ShareContext(string title, string context, string url, string icon)
	{
	}

	public void ShareChannel(string image, string title, string context, string url, string icon)
	{
	}

	public void GetUserId()
	{
	}

	/// <summary>
	/// Both promotion checks report false, so callers that rely on them show nothing.
	/// </summary>
	public bool CanShowWechatAds()
	{
		return false;
	}

	public void GoWechatApp(string appid, string username)
	{
	}

	public bool IsShowSoulAds()
	{
		return false;
	}

	/// <summary>
	/// Only logs; no native call is made for promotion clicks or reports.
	/// </summary>
	public void GoAdsGame(string id)
	{
		Debug.Log("go game " + id);
	}

	public void SoulAdsShowReport(string id)
	{
		Debug.Log("report show ads " + id);
	}

	public string GetSoulAdsInfo()
	{
		return "[]";
	}
}
