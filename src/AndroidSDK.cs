/*
 * Implements ISDK on Android by making each call a static JNI call on one native SDK class and
 * returning its int, bool or string result unchanged. The Unity player's current activity is
 * fetched once in the static constructor. It is passed as the first argument wherever the native
 * method needs it: the meta-data and share calls.
 */
using SoulSDK;
using UnityEngine;

public class AndroidSDK : ISDK
{
	public static AndroidJavaObject sJavaObject;

	public static AndroidJavaClass sJavaClass;

	private AndroidJavaClass mSoulSDKClass;

	/// <summary>
	/// Runs once per type before first use; all instances share the activity reference.
	/// </summary>
	static AndroidSDK()
	{
		AndroidSDK.sJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidSDK.sJavaObject = AndroidSDK.sJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	/// <summary>
	/// Each instance binds its own handle to the native class, and every method below goes through
	/// it.
	/// </summary>
	public AndroidSDK()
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

	/// <summary>
	/// Raw server setting; AdsManager.GetAdsType maps anything outside 0 to 2 to AdsType.None.
	/// </summary>
	public int GetAdsConfig()
	{
		return this.mSoulSDKClass.CallStatic<int>("getAdsServerConfig", new object[0]);
	}

	/// <summary>
	/// Readiness is checked per scene name, matching AdsItem.Name.
	/// </summary>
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
		// The duration crosses JNI as a string, so 50 arrives as "50".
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
		return this.mSoulSDKClass.CallStatic<string>("getMetaData", new object[]
		{
			AndroidSDK.sJavaObject,
			name
		});
	}

	public void ShareImage(string image)
	{
		// ShareImage, ShareContext and ShareChannel all call shareActionBoard; the native side
		// tells them apart by 2, 5 or 6 arguments, with the activity always first.
		this.mSoulSDKClass.CallStatic("shareActionBoard", new object[]
		{
			AndroidSDK.sJavaObject,
			image
		});
	}

	public void ShareContext(string title, string context, string url, string icon)
	{
		this.mSoulSDKClass.CallStatic("shareActionBoard", new object[]
		{
			AndroidSDK.sJavaObject,
			title,
			context,
			url,
			icon
		});
	}

	public void ShareChannel(string image, string title, string context, string url, string icon)
	{
		this.mSoulSDKClass.CallStatic("shareActionBoard", new object[]
		{
			AndroidSDK.sJavaObject,
			image,
			title,
			context,
			url,
			icon
		});
	}

	public void GetUserId()
	{
	}

	public bool CanShowWechatAds()
	{
		return this.mSoulSDKClass.CallStatic<bool>("isShowWXApplet", new object[0]);
	}

	public void GoWechatApp(string appid, string username)
	{
		this.mSoulSDKClass.CallStatic("jumpwxApplet", new object[]
		{
			appid,
			username
		});
	}

	public bool IsShowSoulAds()
	{
		return this.mSoulSDKClass.CallStatic<bool>("isShowPushVideo", new object[0]);
	}

	public void GoAdsGame(string id)
	{
		this.mSoulSDKClass.CallStatic<bool>("click", new object[]
		{
			id
		});
	}

	/// <summary>
	/// Returns the native JSON text as is; EditorSDK builds the same kind of text from a
	/// SoulAdsList.
	/// </summary>
	public string GetSoulAdsInfo()
	{
		return this.mSoulSDKClass.CallStatic<string>("getPushVideoADConfig", new object[0]);
	}

	public void SoulAdsShowReport(string id)
	{
		this.mSoulSDKClass.CallStatic("showVideoSuccessReport", new object[]
		{
			id
		});
	}
}
