// Stand-in for the Google Mobile Ads mediation adapters (GoogleMobileAds.Mediation factories,
// GoogleMobileAds.Common.Mediation.* client interfaces) the vendored AppLovin/UnityAds files use: the factories
// give a client that only logs the consent settings; no ad network is reached and no ad is shown.
using UnityEngine;

namespace GoogleMobileAds.Common.Mediation.AppLovin
{
	public interface IAppLovinClient
	{
		void Initialize();

		void SetHasUserConsent(bool hasUserConsent);

		void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);
	}
}

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
	public interface IUnityAdsClient
	{
		void SetGDPRConsentMetaData(bool consent);
	}
}

namespace GoogleMobileAds.Mediation
{
	using GoogleMobileAds.Common.Mediation.AppLovin;
	using GoogleMobileAds.Common.Mediation.UnityAds;

	public class AppLovinClientFactory
	{
		public static IAppLovinClient AppLovinInstance()
		{
			return new LogClient();
		}
	}

	public class UnityAdsClientFactory
	{
		public static IUnityAdsClient UnityAdsInstance()
		{
			return new LogClient();
		}
	}

	class LogClient : IAppLovinClient, IUnityAdsClient
	{
		public void Initialize()
		{
			Debug.Log("Mediation: Initialize (no ad network)");
		}

		public void SetHasUserConsent(bool hasUserConsent)
		{
			Debug.Log("Mediation: SetHasUserConsent " + hasUserConsent);
		}

		public void SetIsAgeRestrictedUser(bool isAgeRestrictedUser)
		{
			Debug.Log("Mediation: SetIsAgeRestrictedUser " + isAgeRestrictedUser);
		}

		public void SetGDPRConsentMetaData(bool consent)
		{
			Debug.Log("Mediation: SetGDPRConsentMetaData " + consent);
		}
	}
}
