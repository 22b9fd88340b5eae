using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Pelsara.Framework.Core;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.CrossPromotion;
using Pelsara.MTF.Leaderboards;
using Pelsara.MTF.Player.Achievements;
using Pelsara.MTF.Raygun;
using Pelsara.MTF.Store;
using UnityEngine;

namespace Pelsara.MTF.Building
{
	[CreateAssetMenu]
	[TweakableClass("General")]
	public class BuildEnvironment : SingletonScriptableObject<BuildEnvironment>, IRaygunAddCustomData
	{
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private string projectName;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private string branchName;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private string buildTarget;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private string buildType;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private long buildDate;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private string commitId;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private int gameVersionNumber;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private int milestoneNumber;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private int featureNumber;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private int buildNumber;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private bool usesAssetBundles;
		[SerializeField, TweakableField(TweakFlag.ReadOnly)]
		private string googlePlayPublicLicenseKey;

		[Header("Ads")]
		[SerializeField]
		private string ironSourceAppKey;

		[Header("Debugging")]
		[SerializeField]
		private bool enableDebugFeatures;

		[Header("URLs")]
		[SerializeField]
		private string termsOfServiceUrl;
		[SerializeField]
		private string privacyPolicyUrl;
		[SerializeField]
		private string rateAppUrl;
		[SerializeField]
		private string eulaUrl;
		[SerializeField]
		private string termsOfUseUrl;
		[SerializeField]
		private string shareImageUrl;
		[SerializeField]
		private string instagramUrl;
		[SerializeField]
		private string twitterUrl;

		[Header("Store Products")]
		[SerializeField]
		private StoreProductsConfiguration storeProductsConfiguration;

		[Header("Leaderboards")]
		[SerializeField]
		private LeaderboardsConfiguration leaderboardsConfiguration;

		[Header("Achievements")]
		[SerializeField]
		private AchievementsPlatformConfiguration achievementsPlatformConfiguration;
		[Header("Cross promotion")]
		[SerializeField]
		private CrossPromotionStoreUrls crossPromotionStoreUrls;

		[Header("Analytics")]
		[SerializeField]
		private string deltaDnaKey;
		[SerializeField]
		private string deltaDnaCollectUrl;
		[SerializeField]
		private string deltaDnaEngageUrl;
		[SerializeField]
		private string customerSupportUrl;
		[SerializeField]
		private string appsFlyerDevKey;
		[SerializeField]
		private string appsFlyerAppID;

		public string ProjectName { get { return projectName; } }
		public string BranchName { get { return branchName; } }
		public string BuildTarget { get { return buildTarget; } }
		[NotNull]
		public string BuildType { get { return buildType; } }

		public int GameVersionNumber { get { return gameVersionNumber; } }
		public int MilestoneNumber { get { return milestoneNumber; } }
		public int FeatureNumber { get { return featureNumber; } }
		public int BuildNumber { get { return buildNumber; } }
		public bool UsesAssetBundles { get { return usesAssetBundles; } }
		public string GooglePlayPublicLicenseKey { get { return googlePlayPublicLicenseKey; } }
		public string CommitId { get { return commitId; } }
		public DateTime BuildDate { get { return new DateTime(buildDate); } }
		public string VersionAsString { get { return GameVersionNumber + "." + MilestoneNumber + "." + FeatureNumber + "." + BuildNumber; } }

		public bool EnableDebugFeatures { get { return enableDebugFeatures; } }
		public string IronSourceAppKey { get { return ironSourceAppKey; } }
		public string TermsOfServiceUrl { get { return termsOfServiceUrl; } }
		public string PrivacyPolicyUrl { get { return privacyPolicyUrl; } }
		public string RateAppUrl { get { return rateAppUrl; } }
		public string EulaUrl { get { return eulaUrl; } }
		public string TermsOfUseUrl { get { return termsOfUseUrl; } }
		public string ShareImageUrl { get { return shareImageUrl; } }
		public string InstagramUrl { get { return instagramUrl; } }
		public string TwitterUrl { get { return twitterUrl; } }

		public StoreProductsConfiguration StoreProductsConfiguration { get { return storeProductsConfiguration; } }
		public LeaderboardsConfiguration LeaderboardsConfiguration { get { return leaderboardsConfiguration; } }
		public AchievementsPlatformConfiguration AchievementsPlatformConfiguration { get { return achievementsPlatformConfiguration; } }
		public CrossPromotionStoreUrls CrossPromotionStoreUrls { get { return crossPromotionStoreUrls; } }

		public string DeltaDnaKey { get { return deltaDnaKey; } }
		public string DeltaDnaCollectUrl { get { return deltaDnaCollectUrl; } }
		public string DeltaDnaEngageUrl { get { return deltaDnaEngageUrl; } }
		public string AppsFlyerDevKey { get { return appsFlyerDevKey; } }
		public string AppsFlyerAppID { get { return appsFlyerAppID; } }
		public string CustomerSupportUrl { get { return customerSupportUrl; } }

		public void SetProjectName(string value)
		{
			projectName = value;
			SetDirty();
		}

		public void SetBranchName(string value)
		{
			branchName = (value);
			SetDirty();
		}

		public void SetBuildTarget(string value)
		{
			buildTarget = (value);
			SetDirty();
		}

		public void SetBuildType(string buildType)
		{
			this.buildType = buildType;
			SetDirty();
		}

		public void SetGameVersionNumber(int value)
		{
			gameVersionNumber = value;
			SetDirty();
		}

		public void SetMilestoneNumber(int value)
		{
			milestoneNumber = value;
			SetDirty();
		}

		public void SetFeatureNumber(int value)
		{
			featureNumber = value;
			SetDirty();
		}

		public void SetBuildNumber(int value)
		{
			buildNumber = value;
			SetDirty();
		}

		public void SetUsesAssetBundles(bool value)
		{
			usesAssetBundles = value;
			SetDirty();
		}
		public void SetGooglePlayPublicLicenseKey(string value)
		{
			googlePlayPublicLicenseKey = value;
			SetDirty();
		}
		public void SetBuildDate(DateTime dateTime)
		{
			buildDate = dateTime.Ticks;
			SetDirty();
		}

		public void SetCommitId(string commitId)
		{
			this.commitId = commitId;
			SetDirty();
		}

		public void SetIronSourceAppKey(string ironSourceAppKey)
		{
			this.ironSourceAppKey = ironSourceAppKey;
			SetDirty();
		}

		public void SetTermsOfServiceUrl(string termsOfServiceUrl)
		{
			this.termsOfServiceUrl = termsOfServiceUrl;
			SetDirty();
		}

		public void SetPrivacyPolicyUrl(string privacyPolicyUrl)
		{
			this.privacyPolicyUrl = privacyPolicyUrl;
			SetDirty();
		}

		public void SetRateAppUrl(string rateAppUrl)
		{
			this.rateAppUrl = rateAppUrl;
			SetDirty();
		}

		public void SetEulaUrl(string eulaUrl)
		{
			this.eulaUrl = eulaUrl;
			SetDirty();
		}

		public void SetTermsOfUseUrl(string termsOfUseUrl)
		{
			this.termsOfUseUrl = termsOfUseUrl;
			SetDirty();
		}

		public void SetShareImageUrl(string shareImageUrl)
		{
			this.shareImageUrl = shareImageUrl;
			SetDirty();
		}

		public void SetInstagramUrl(string instagramUrl)
		{
			this.instagramUrl = instagramUrl;
			SetDirty();
		}

		public void SetTwitterUrl(string twitterUrl)
		{
			this.twitterUrl = twitterUrl;
			SetDirty();
		}

		public void SetStoreProductsConfiguration(StoreProductsConfiguration value)
		{
			storeProductsConfiguration = value;
			SetDirty();
		}

		public void SetLeaderboardsConfiguration(LeaderboardsConfiguration value)
		{
			leaderboardsConfiguration = value;
			SetDirty();
		}

		public void SetAchievementsPlatformConfiguration(AchievementsPlatformConfiguration value)
		{
			achievementsPlatformConfiguration = value;
			SetDirty();
		}

		public void SetCrossPromotionStoreUrls(CrossPromotionStoreUrls value)
		{
			crossPromotionStoreUrls = value;
			SetDirty();
		}

		void IRaygunAddCustomData.AddCustomData(Dictionary<string, string> customData)
		{
			customData.Add("ProjectName", ProjectName);
			customData.Add("BranchName", BranchName);
			customData.Add("BuildTarget", BuildTarget);
			customData.Add("BuildConfig", BuildType);
			customData.Add("GameVersionNumber", GameVersionNumber.ToString());
			customData.Add("MilestoneNumber", MilestoneNumber.ToString());
			customData.Add("FeatureNumber", FeatureNumber.ToString());
			customData.Add("BuildNumber", BuildNumber.ToString());
			customData.Add("BuildDate", new DateTime(buildDate).ToString("o"));
			customData.Add("CommitId", commitId);
		}

		public void SetDeltaDnaKey(string deltaDnaKey)
		{
			this.deltaDnaKey = deltaDnaKey;
			SetDirty();
		}

		public void SetDeltaDnaCollectUrl(string deltaDnaCollectUrl)
		{
			this.deltaDnaCollectUrl = deltaDnaCollectUrl;
			SetDirty();
		}

		public void SetDeltaDnaEngageUrl(string deltaDnaEngageUrl)
		{
			this.deltaDnaEngageUrl = deltaDnaEngageUrl;
			SetDirty();
		}

		public void SetAppsFlyerDevKey(string appsFlyerDevKey)
		{
			this.appsFlyerDevKey = appsFlyerDevKey;
			SetDirty();
		}

		public void SetAppsFlyerAppID(string appsFlyerAppID)
		{
			this.appsFlyerAppID = appsFlyerAppID;
			SetDirty();
		}

		public void SetEnableDebugFeatures(bool enableDebugFeatures)
		{
			this.enableDebugFeatures = enableDebugFeatures;
			SetDirty();
		}

		[RuntimeInitializeOnLoadMethod]
		private static void OnGameStart()
		{
			if (!TweakPanel.BuildHasTweakPanel)
			{
				return;
			}
			TweakPanel.RegisterTweakableObject(Instance);
		}

		public override string ToString()
		{
			return string.Format("{0}, BuildNumber: {1}, ProjectName: {2}, BranchName: {3}, BuildTarget: {4}, BuildType: {5}, GameVersionNumber: {6}, MilestoneNumber: {7}, FeatureNumber: {8}",
				base.ToString(), buildNumber, projectName, branchName, buildTarget, BuildType, gameVersionNumber, milestoneNumber, featureNumber);
		}

		private void SetDirty()
		{
#if UNITY_EDITOR
			UnityEditor.EditorUtility.SetDirty(this);
#endif
		}
	}
}
