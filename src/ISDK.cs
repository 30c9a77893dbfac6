/// <summary>
/// Platform bridge the game calls for ads, notch detection, vibration, payment, sharing and
/// cross-promotion. AndroidSDK and GoogleSDK forward to a native Java class, while EditorSDK logs
/// and answers with fixed values. Ad calls are keyed by an AdsItem name.
/// </summary>
public interface ISDK
{
	int GetAdsConfig();

	bool hasNotchInScreen();

	void hideWithScene(string name);

	bool IsShowAds(string name);

	void ShowAdsScene(string name);

	void vibrate(int time);

	void pay(string userId, string productID, string goods, string price, string order);

	void resetPay(string order);

	string GetMetaValue(string name);

	void ShareImage(string image);

	void ShareContext(string title, string context, string url, string icon);

	void ShareChannel(string image, string title, string context, string url, string icon);

	void GetUserId();

	bool CanShowWechatAds();

	void GoWechatApp(string appid, string username);

	bool IsShowSoulAds();

	void GoAdsGame(string id);

	void SoulAdsShowReport(string id);

	string GetSoulAdsInfo();
}
