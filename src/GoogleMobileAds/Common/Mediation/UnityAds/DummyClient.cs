/*
 * No-op Unity Ads client: each member only logs "Dummy" plus its method name, such as "Dummy
 * .ctor", and ignores the consent value.
 */
using System.Reflection;
using UnityEngine;

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public class DummyClient : IUnityAdsClient
    {
        public DummyClient() { Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name); }
        public void SetGDPRConsentMetaData(bool consent)
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }
    }
}
