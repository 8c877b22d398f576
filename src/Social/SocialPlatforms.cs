/*
 * Global registry of social platform objects. Awake lets only the instance accepted by
 * CheckGlobalInstance run Init. Init clones a SocialBase prefab for every DB platform that has a
 * supported implementation and maps each platform to its clone. The static getters read that map
 * through _instance; with no instance the enumerating getters return empty results, and the Try
 * methods log an error and fail. The component getters look up the platform's clone and then a
 * component on it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Social
{
    public class SocialPlatforms : MonoBehaviour, IDebuggable
    {
        [SerializeField]
        private DebugSettings _debugSettings;
        DebugSettings IDebuggable.debugSettings { get { return _debugSettings; } }

        public static SocialPlatforms instance
        {
            get
            {
                return _instance;
            }
        }

        private static SocialPlatforms _instance;
        /// <summary>
        /// Keyed by the platform that was requested, even when the prefab came from a different
        /// implementing platform.
        /// </summary>
        private readonly Dictionary<SocialPlatformInfo, SocialBase> _platforms = new Dictionary<SocialPlatformInfo, SocialBase>();


        private void Awake()
        {
            if (MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance))
            {
                Init();
            }
        }

        private void Init()
        {
            var allPlatforms = DB.GetItems<SocialPlatformInfo>();
            var supportedPlatforms = allPlatforms.Where(
                                        platformInfo => platformInfo.HasSupportedImplementation()).ToLinkedList();

            DebuggableUtils.LogFormat(this, "Supported social platforms: {0}", supportedPlatforms.PrintAll());

            foreach (var platformInfo in supportedPlatforms)
            {
                // The prefab may belong to another platform's info, but the clone is named and
                // keyed after the original platform, so lookups use the platform the caller knows.
                var implementedPlatformInfo = platformInfo.GetSupportedImplementationOrSelf();
                var socialPrefab = DBUtils.LoadPrefab<SocialBase>(implementedPlatformInfo);

                // A platform without a prefab is logged and left out of the map, so later lookups
                // treat it as unsupported.
                if (socialPrefab == null)
                {
                    DebuggableUtils.LogErrorFormat(this, implementedPlatformInfo,
                        "No social prefab for {0}", implementedPlatformInfo);
                    continue;
                }

                var socialCloned = socialPrefab.Clone();
                socialCloned.name = platformInfo.name;

                TransformUtils.ResetPRS(socialCloned.transform, transform);
                _platforms.AddOrSet(platformInfo, socialCloned);
            }
        }

        private static IDictionary<SocialPlatformInfo, SocialBase> GetSocialPlatforms()
        {
            // Returns a new empty map, so the enumerating getters yield nothing instead of
            // failing.
            if (_instance == null)
            {
                return new Dictionary<SocialPlatformInfo, SocialBase>(0);
            }

            // The live map is returned, not a copy.
            return _instance._platforms;
        }

        public static IEnumerable<SocialBase> GetSocials()
        {
            return GetSocialPlatforms().Values;
        }

        public static IEnumerable<SocialPlatformInfo> GetPlatforms()
        {
            return GetSocialPlatforms().Keys;
        }

        public static SocialBase GetSocial(SocialPlatformInfo platformInfo)
        {
            return GetSocial(platformInfo, false);
        }

        public static SocialBase GetSocial(SocialPlatformInfo platformInfo, bool warning)
        {
            SocialBase social;
            if (!TryGetSocial(platformInfo, out social, warning))
            {
                return null;
            }
            return social;
        }

        public static bool TryGetSocial(SocialPlatformInfo platformInfo, out SocialBase social)
        {
            return TryGetSocial(platformInfo, out social, false);
        }

        public static bool TryGetSocial(SocialPlatformInfo platformInfo, out SocialBase social, bool warning)
        {
            // Unlike the enumerating getters, a missing registry is logged here as an error.
            if (_instance == null)
            {
                Debug.LogError("No SocialPlatforms");
                social = null;
                return false;
            }

            // An unmapped platform fails, with a warning only when warning is true.
            if (!GetSocialPlatforms().TryGetValue(platformInfo, out social))
            {
                if (warning)
                {
                    DebuggableUtils.LogWarningFormat(_instance, "Social platform {0} doesn't supported for {1}", platformInfo, Application.platform);
                }
                return false;
            }

            // A clone destroyed after Init compares equal to null under Unity's object check, so
            // it is logged as an error and not returned.
            if (social == null)
            {
                DebuggableUtils.LogErrorFormat(_instance, "No social platform for {0}", platformInfo);
                return false;
            }

            return true;
        }

        public static T GetSocialComponent<T>(SocialPlatformInfo platformInfo) where T : SocialComponent
        {
            return GetSocialComponent<T>(platformInfo, false);
        }

        public static T GetSocialComponent<T>(SocialPlatformInfo platformInfo, bool warning) where T : SocialComponent
        {
            T component;
            // The bool result is ignored because component is set to null before any failure path.
            TryGetSocialComponent(platformInfo, out component, warning);
            return component;
        }

        public static bool TryGetSocialComponent<T>(SocialPlatformInfo platformInfo, out T component) where T : SocialComponent
        {
            return TryGetSocialComponent<T>(platformInfo, out component, false);
        }

        public static bool TryGetSocialComponent<T>(SocialPlatformInfo platformInfo, out T component, bool warning) where T : SocialComponent
        {
            // Set first so that every early return leaves the out value null.
            component = null;

            SocialBase social;
            if (!TryGetSocial(platformInfo, out social, warning))
            {
                return false;
            }

            // Only the clone's own GameObject is searched, not its children.
            component = social.GetComponent<T>();

            if (component == null)
            {
                if (warning)
                {
                    DebuggableUtils.LogWarningFormat(_instance, "Social platform {0} doesn't contains {1}", platformInfo, typeof(T).FullName);
                }

                return false;
            }

            return true;
        }

    }
}
