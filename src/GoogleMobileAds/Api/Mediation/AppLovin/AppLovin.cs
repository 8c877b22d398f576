/*
 * Static entry point that forwards AppLovin mediation setup and privacy flags to a platform
 * client. AppLovinClientFactory creates the client once, when the class is first used, and every
 * call shares it. Initialize, consent and age-restriction calls pass straight through with no
 * checks or state of their own, so their order is left to the caller.
 */
using UnityEngine;
using GoogleMobileAds.Mediation;
using GoogleMobileAds.Common.Mediation.AppLovin;

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public class AppLovin

    {
        //https://developers.google.com/ad-manager/mobile-ads-sdk/unity/mediation-appLovin#set-consent-and-age-restricted-user-settings

        private static readonly IAppLovinClient client = GetAppLovinClient();

        public static void Initialize()
        {
            client.Initialize();
        }
        /// <summary>
        /// Sets the consent value for all AppLovin ad requests.
        /// </summary>
        /// <param name="hasUserConsent"></param>
        public static void SetHasUserConsent(bool hasUserConsent)
        {
            client.SetHasUserConsent(hasUserConsent);
        }

        /// <summary>
        /// Sets the configuration of the AppLovin SDK, depending on if a user is age restricted.
        /// </summary>
        /// <param name="isAgeRestrictedUser"></param>
        public static void SetIsAgeRestrictedUser(bool isAgeRestrictedUser)
        {
            client.SetIsAgeRestrictedUser(isAgeRestrictedUser);
        }
        /// <summary>
        /// Only the static field initializer uses this, so the factory runs once.
        /// </summary>
        private static IAppLovinClient GetAppLovinClient()
        {
            return AppLovinClientFactory.AppLovinInstance();
        }
    }
}
