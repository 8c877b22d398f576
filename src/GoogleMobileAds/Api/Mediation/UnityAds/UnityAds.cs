/*
 * Static entry point that passes the Unity Ads GDPR consent flag to a platform client, which
 * UnityAdsClientFactory creates once on first use. The client field is public, so callers can also
 * reach it directly.
 */
using UnityEngine;
using GoogleMobileAds.Mediation;
using GoogleMobileAds.Common.Mediation.UnityAds;

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public class UnityAds
    {
        public static readonly IUnityAdsClient client = GetUnityAdsClient();

        /// <summary>
        /// Determine whether a user has explicitly been asked (and has given permission) to process their Personal Data using Unity Ads.
        /// </summary>
        /// <param name="consent"></param>
        public static void SetGDPRConsentMetaData(bool consent)
        {
            client.SetGDPRConsentMetaData(consent);
        }

        private static IUnityAdsClient GetUnityAdsClient()
        {
            return UnityAdsClientFactory.UnityAdsInstance();
        }
    }
}
