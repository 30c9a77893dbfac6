/*
 * Decides whether ads may be shown and relays their results back into game logic. Each placement
 * is an AdsItem whose Name is the scene key passed to SDKManager. Before showing or offering an
 * ad, the manager re-reads the server ad setting, so a change takes effect without a restart.
 * Showing does not wait for a result; the outcome arrives later as a name string in AdsCallback.
 * AdsCallback records the one-day remove-ads reward in PlayerPrefs before handing the result to
 * AdsController.
 */
using BlackHole;
using SoulEngine;
using System;
using UnityEngine;

public class AdsManager : Singleton<AdsManager>
{
	private const string NextDayAdsKey = "AdsManager.IsGetNextDay";

	/// <summary>
	/// PlayerPrefs entry holding the day string on which the remove-ads reward was last earned;
	/// compared with GetToday at construction.
	/// </summary>
	private const string RemoveAdsKey = "AdsManager.RemoveAdsOneDay";

	/// <summary>
	/// Cached result of GetAdsType; each check that reads it refreshes it first.
	/// </summary>
	private AdsType adsType;

	public const string ADS_jixuyouxi = "jixuyouxi";

	public const string ADS_banner = "holebanner";

	public const string ADS_get_skin = "mingripifu";

	public const string ADS_remove_ads_one_day = "qugaunggao";

	public const string ADS_kaiping = "kaiping";

	public const string ADS_jiesuanjiemian = "jiesuanjiemian";

	public const string ADS_pifushiwan = "pifushiwan";

	public const string ADS_ditushiwan = "ditushiwan";

	public const string ADS_jinbi = "jinbi";

	public const string ADS_jiagnlifanbei = "jiagnlifanbei";

	public const string ADS_shipinchaping = "shipinchaping";

	public const string ADS_gongnengjian = "gongnengjian";

	public const string ADS_zailaiyiju = "zailaiyiju";

	public const string ADS_dianjipifu = "dianjipifu";

	public const string ADS_pifuqiehuan = "pifuqiehuan";

	public const string ADS_dianjimoshi = "dianjimoshi";

	public const string ADS_dianjishezhi = "dianjishezhi";

	public const string ADS_kaijubianda = "kaijubianda";

	public AdsItem jixuyouxi;

	public AdsItem bannerAds;

	public AdsItem getSkinAds;

	public AdsItem removeAdsAds;

	public AdsItem kaiping;

	public AdsItem jiesuanjiemian;

	public AdsItem pifushiwan;

	public AdsItem ditushiwan;

	public AdsItem jinbi;

	public AdsItem jiagnlifanbei;

	public AdsItem shipinchaping;

	public AdsItem gongnengjian;

	public AdsItem zailaiyiju;

	public AdsItem dianjipifu;

	public AdsItem pifuqiehuan;

	public AdsItem dianjimoshi;

	public AdsItem dianjishezhi;

	public AdsItem kaijubianda;

	public AdsItem adsIos1;

	public AdsItem adsIos2;

	public AdsItem adsIos3;

	public AdsItem adsIos4;

	public AdsItem adsIos5;

	public AdsItem adsIos6;

	public AdsItem adsIos7;

	public AdsItem adsIos8;

	public AdsItem adsIos9;

	public const string ADS_1 = "1";

	public const string ADS_2 = "2";

	public const string ADS_4 = "3";

	public const string ADS_5 = "4";

	public const string ADS_6 = "5";

	public const string ADS_7 = "6";

	public const string ADS_8 = "7";

	public const string ADS_9 = "8";

	private bool firstShowBanner;

	/// <summary>
	/// Set when the reward is earned this session or was earned earlier the same day. Nothing
	/// clears it while the instance lives, so it stays set past midnight until a new AdsManager is
	/// constructed.
	/// </summary>
	private bool isRemoveAds;

	public bool IsRemoveAdsToday
	{
		get
		{
			return this.isRemoveAds;
		}
	}

	/// <summary>
	/// Needs both an enabled ad setting and the SDK reporting the getSkinAds placement ready.
	/// </summary>
	public bool CanShowGetSkinBtn
	{
		get
		{
			this.GetAdsType();
			return this.adsType != AdsType.None && this.AdsReady(this.getSkinAds);
		}
	}

	/// <summary>
	/// Same checks as the skin button, and false while today's remove-ads reward is already active.
	/// </summary>
	public bool CanShowRemoveAdsBtn
	{
		get
		{
			this.GetAdsType();
			return !this.isRemoveAds && this.adsType != AdsType.None && this.AdsReady(this.removeAdsAds);
		}
	}

	public AdsManager()
	{
		this.jixuyouxi = new AdsItem
		{
			Name = ADS_jixuyouxi,
			ShowType = AdsShowType.Inter
		};
		this.bannerAds = new AdsItem
		{
			Name = ADS_banner,
			ShowType = AdsShowType.Banner
		};
		this.getSkinAds = new AdsItem
		{
			Name = ADS_get_skin,
			ShowType = AdsShowType.Video
		};
		this.removeAdsAds = new AdsItem
		{
			Name = ADS_remove_ads_one_day,
			ShowType = AdsShowType.Video
		};
		this.kaiping = new AdsItem
		{
			Name = ADS_kaiping,
			ShowType = AdsShowType.Video
		};
		this.jiesuanjiemian = new AdsItem
		{
			Name = ADS_jiesuanjiemian,
			ShowType = AdsShowType.Inter
		};
		this.pifushiwan = new AdsItem
		{
			Name = ADS_pifushiwan,
			ShowType = AdsShowType.Video
		};
		this.ditushiwan = new AdsItem
		{
			Name = ADS_ditushiwan,
			ShowType = AdsShowType.Video
		};
		this.jinbi = new AdsItem
		{
			Name = ADS_jinbi,
			ShowType = AdsShowType.Video
		};
		this.jiagnlifanbei = new AdsItem
		{
			Name = ADS_jiagnlifanbei,
			ShowType = AdsShowType.Video
		};
		this.shipinchaping = new AdsItem
		{
			Name = ADS_shipinchaping,
			ShowType = AdsShowType.Video
		};
		this.gongnengjian = new AdsItem
		{
			Name = ADS_gongnengjian,
			ShowType = AdsShowType.Inter
		};
		this.zailaiyiju = new AdsItem
		{
			Name = ADS_zailaiyiju,
			ShowType = AdsShowType.Video
		};
		this.dianjipifu = new AdsItem
		{
			Name = ADS_dianjipifu,
			ShowType = AdsShowType.Inter
		};
		this.pifuqiehuan = new AdsItem
		{
			Name = ADS_pifuqiehuan,
			ShowType = AdsShowType.Inter
		};
		this.dianjimoshi = new AdsItem
		{
			Name = ADS_dianjimoshi,
			ShowType = AdsShowType.Inter
		};
		this.dianjishezhi = new AdsItem
		{
			Name = ADS_dianjishezhi,
			ShowType = AdsShowType.Inter
		};
		this.kaijubianda = new AdsItem
		{
			Name = ADS_kaijubianda,
			ShowType = AdsShowType.Video
		};
		this.adsIos1 = new AdsItem
		{
			Name = ADS_1,
			ShowType = AdsShowType.Video
		};
		this.adsIos2 = new AdsItem
		{
			Name = ADS_2,
			ShowType = AdsShowType.Video
		};
		this.adsIos4 = new AdsItem
		{
			Name = ADS_4,
			ShowType = AdsShowType.Video
		};
		this.adsIos5 = new AdsItem
		{
			Name = ADS_5,
			ShowType = AdsShowType.Video
		};
		this.adsIos6 = new AdsItem
		{
			Name = ADS_6,
			ShowType = AdsShowType.Video
		};
		this.adsIos7 = new AdsItem
		{
			Name = ADS_7,
			ShowType = AdsShowType.Video
		};
		this.adsIos8 = new AdsItem
		{
			Name = ADS_8,
			ShowType = AdsShowType.Banner
		};
		this.adsIos9 = new AdsItem
		{
			Name = ADS_9,
			ShowType = AdsShowType.Video
		};
		// Both sides come from DateTime.ToString("d"), the current culture's short date, so the
		// flag holds only on the day it was stored; a culture change also makes the strings
		// differ.
		this.isRemoveAds = (PlayerPrefs.GetString(RemoveAdsKey, string.Empty) == this.GetToday());
	}

	private string GetToday()
	{
		return DateTime.Now.ToString("d");
	}

	/// <summary>
	/// Values 0 to 2 from the SDK are cast straight to AdsType; anything else, such as -1 or 3,
	/// becomes AdsType.None.
	/// </summary>
	public void GetAdsType()
	{
		int adsConfig = Singleton<SDKManager>.Instance.GetAdsConfig();
		if (adsConfig >= 0 && adsConfig <= 2)
		{
			this.adsType = (AdsType)adsConfig;
		}
		else
		{
			this.adsType = AdsType.None;
		}
	}

	/// <summary>
	/// Readiness is not checked here; callers use AdsReady first. With AdsType.None the request is
	/// dropped before reaching the SDK.
	/// </summary>
	public void ShowAds(AdsItem ads)
	{
		this.GetAdsType();
		if (this.adsType == AdsType.None)
		{
			return;
		}
		if (ads == this.bannerAds && !this.firstShowBanner)
		{
			this.firstShowBanner = true;
		}
		Log.Debug("----- banner... -----");
		Singleton<SDKManager>.Instance.ShowAdsScene(ads.Name);
	}

	/// <summary>
	/// The name may carry a result after a pipe: "jinbi|0" calls Handler("jinbi", false), "jinbi|1"
	/// passes true, and a bare "jinbi" counts as success. The remove-ads reward is recorded for a
	/// successful result only.
	/// </summary>
	public void AdsCallback(string name, string type)
	{
		if (name == this.removeAdsAds.Name || name == this.removeAdsAds.Name + "|1")
		{
			this.isRemoveAds = true;
			PlayerPrefs.SetString(RemoveAdsKey, this.GetToday());
		}
		string[] array = name.Split(new char[]
		{
			'|'
		});
		if (array.Length >= 2)
		{
			Singleton<AdsController>.Instance.Handler(array[0], array[1] == "1");
		}
		else
		{
			Singleton<AdsController>.Instance.Handler(name, true);
		}
	}

	/// <summary>
	/// Asks the SDK directly and ignores adsType, so it can be true while ads are switched off; the
	/// CanShow properties combine both checks.
	/// </summary>
	public bool AdsReady(AdsItem ads)
	{
		return Singleton<SDKManager>.Instance.IsShowAds(ads.Name);
	}

	/// <summary>
	/// Hides the placement by its scene name through the SDK, without refreshing adsType.
	/// </summary>
	public void HideAds(AdsItem ads)
	{
		Debug.Log("Unity ===== " + ads.Name);
		Singleton<SDKManager>.Instance.hideWithScene(ads.Name);
	}
}
