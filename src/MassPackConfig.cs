using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MassPack's settings, loaded from Resources/MassPack/MassPackConfig. The id lists map the ids the
/// game uses to the ids of the platform's services; an id with no entry maps to null.
/// </summary>
public class MassPackConfig : ScriptableObject
{
	public enum BuildPlatform
	{
		IPHONE,
		ANDROID,
		AMAZON
	};

	public enum IAPType
	{
		CONSUMABLE,
		NON_CONSUMABLE
	};

	[Serializable]
	public class PlatformId
	{
		public string id_;
		public string platformId_;
	};

	[Serializable]
	public class IAPId
	{
		public string id_;
		public string platformId_;
		public IAPType type_;
	};

	/// <summary>
	/// An ad unit per device type; a tablet uses the phone's unit when it has none of its own.
	/// Banners also give their size and position by MoPubBannerType and MoPubAdPosition name.
	/// </summary>
	[Serializable]
	public class MopubId
	{
		public string id_;
		public string phoneId_;
		public string tabletId_;
		public string size_;
		public string position_;
	};

	public BuildPlatform buildPlatform_ = BuildPlatform.ANDROID;

	public bool gameCenterEnabled_;
	public bool icloudEnabled_;
	public bool icloudManual_;
	public bool IAPEnabled_;
	public bool mopubEnabled_;
	public bool freeCoinsEnabled_;
	public bool tapjoyEnabled_;
	public bool facebookEnabled_;
	public bool analyticsEnabled_;
	public bool crashlyticsEnabled_;
	public bool notificationEnabled_;
	public bool onlyLocalNotificationEnabled_;

	public List<PlatformId> gameCenterLeaderboardId_ = new List<PlatformId>();
	public List<PlatformId> gameCenterAchievementId_ = new List<PlatformId>();
	public List<IAPId> IAPId_ = new List<IAPId>();
	public List<MopubId> MopubId_ = new List<MopubId>();
	public List<MopubId> MopubRewardedId_ = new List<MopubId>();
	public List<MopubId> MopubBannerId_ = new List<MopubId>();
	public List<PlatformId> notificationSound_ = new List<PlatformId>();
	public List<PlatformId> tapjoyActionId_ = new List<PlatformId>();

	public string googleCloudMessagingSenderId_;
	public string tapjoySdkKey_;
	public string rateUsId_;
	public string facebookInviteTitle_;
	public string facebookInviteMessage_;
	public string FacebookScoreLeaderboardId_;

	public string serverGameName_;
	public string serverGameVersion_;
	public string serverVerifyIapPurchaseUrl_;

	public bool isGameCenterEnabled() { return gameCenterEnabled_; }
	public bool isIcloudEnabled() { return icloudEnabled_; }
	public bool isIcloudManual() { return icloudManual_; }
	public bool isIAPEnabled() { return IAPEnabled_; }
	public bool isMopubEnabled() { return mopubEnabled_; }
	public bool isFreeCoinsEnabled() { return freeCoinsEnabled_; }
	public bool isTapjoyEnabled() { return tapjoyEnabled_; }
	public bool isFacebookEnabled() { return facebookEnabled_; }
	public bool isAnalyticsEnabled() { return analyticsEnabled_; }
	public bool isCrashlyticsEnabled() { return crashlyticsEnabled_; }
	public bool isNotificationEnabled() { return notificationEnabled_; }
	public bool isOnlyLocalNotificationEnabled() { return onlyLocalNotificationEnabled_; }

	public string GoogleCloudMessagingSenderId() { return googleCloudMessagingSenderId_; }
	public string GetTapjoySdkKey() { return tapjoySdkKey_; }
	public string GetRateUsId() { return rateUsId_; }
	public string GetFacebookInviteTitle() { return facebookInviteTitle_; }
	public string GetFacebookInviteMessage() { return facebookInviteMessage_; }

	public string GetGameCenterLeaderdoardId(string id) { return FindPlatformId(gameCenterLeaderboardId_, id); }
	public string GetGameCenterAchievementId(string id) { return FindPlatformId(gameCenterAchievementId_, id); }
	public string GetTapjoyActionId(string actionId) { return FindPlatformId(tapjoyActionId_, actionId); }

	/// <summary>
	/// The sound file of a sound name; a name with no entry, such as "default", is used as it is.
	/// </summary>
	public string GetNotificationSoundName(string sound)
	{
		return FindPlatformId(notificationSound_, sound) ?? sound;
	}

	public string GetMopubId(string id, string deviceType) { return FindAdUnit(MopubId_, id, deviceType); }
	public string GetMopubRewardedId(string id, string deviceType) { return FindAdUnit(MopubRewardedId_, id, deviceType); }

	/// <summary>
	/// Google Play and Amazon builds share the banner units, so only the device type chooses.
	/// </summary>
	public string GetMopubBannerId(string id, string devicePlatform, string deviceType) { return FindAdUnit(MopubBannerId_, id, deviceType); }

	public string GetMopubBannerSize(string id, string deviceType)
	{
		MopubId banner = FindMopubId(MopubBannerId_, id);
		return banner == null ? null : banner.size_;
	}

	public string GetMopubBannerPosition(string id, string deviceType)
	{
		MopubId banner = FindMopubId(MopubBannerId_, id);
		return banner == null ? null : banner.position_;
	}

	/// <summary>
	/// A size by its MoPubBannerType name; an unknown name gives the first size.
	/// </summary>
	public static MoPubBannerType GetMopubBannerSize(string size)
	{
		MoPubBannerType type;
		return Enum.TryParse(size, out type) ? type : default(MoPubBannerType);
	}

	/// <summary>
	/// A position by its MoPubAdPosition name; an unknown name gives the first position.
	/// </summary>
	public static MoPubAdPosition GetMopubBannerPosition(string position)
	{
		MoPubAdPosition adPosition;
		return Enum.TryParse(position, out adPosition) ? adPosition : default(MoPubAdPosition);
	}

	private static string FindPlatformId(List<PlatformId> ids, string id)
	{
		for (int i = 0; i < ids.Count; i++)
		{
			if (ids[i].id_ == id) return ids[i].platformId_;
		}
		return null;
	}

	private static MopubId FindMopubId(List<MopubId> ids, string id)
	{
		for (int i = 0; i < ids.Count; i++)
		{
			if (ids[i].id_ == id) return ids[i];
		}
		return null;
	}

	private static string FindAdUnit(List<MopubId> ids, string id, string deviceType)
	{
		MopubId ad = FindMopubId(ids, id);
		if (ad == null) return null;
		if (deviceType == MassPack.DEVICE_TYPE_TABLET && !string.IsNullOrEmpty(ad.tabletId_)) return ad.tabletId_;
		return ad.phoneId_;
	}
}
