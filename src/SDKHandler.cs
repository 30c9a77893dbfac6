/*
 * Receives the SDK's callbacks: ad results (JSON as AdsBackInfo), payment results
 * ("productId|1" for success, "productId|0" for failure) and the user id.
 */
using SoulEngine;
using UnityEngine;

public class SDKHandler : UnitySingleton<SDKHandler>
{
	public void AdsCallback(string json)
	{
		AdsBackInfo info = JsonUtility.FromJson<AdsBackInfo>(json);
		Singleton<AdsManager>.Instance.AdsCallback(info.senceName, info.adsType);
	}

	public void PayCallback(string result)
	{
		string[] parts = result.Split('|');
		EventControl.Dispatch(this, "Pay", parts.Length >= 2 && parts[1] == "1", parts[0]);
	}

	public void UserIdCallback(string userId)
	{
		Singleton<SDKManager>.Instance.UserId = userId;
	}
}
