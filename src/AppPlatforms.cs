/*
 * Decides whether an item applies to the running device platform.
 */
namespace Vellatix
{
    using System;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    public class AppPlatformInfo : DBItem
    {
        public bool enabled;
        public int priority;
        public RuntimePlatform[] runtimePlatforms;

        public bool EditorSupported()
        {
            return false;
        }

        public bool BuildSupported()
        {
            var buildPlatform = Application.platform;
            // An enabled platform entry with no runtime platforms listed matches every platform.
            return enabled && (runtimePlatforms.Length == 0 || runtimePlatforms.Contains(buildPlatform));
        }

        public bool Supported()
        {
            return BuildSupported();
        }
    }

    [Serializable]
    public class ImplementationAppPlatforms
    {
        [Header("Empty editor and build = all")]
        [NotNullField]
        public AppPlatformInfo[] editorPlatforms;
        [NotNullField]
        public AppPlatformInfo[] buildPlatforms;

        public bool Supported()
        {
            // If both lists are empty, the item runs everywhere. Otherwise only buildPlatforms is
            // checked, so an item that lists only editor platforms is never supported.
            if (editorPlatforms.Length == 0 && buildPlatforms.Length == 0)
                return true;
            return buildPlatforms.Any(p => p.BuildSupported());
        }
    }

    public static class IAppPlatformableUtils
    {
        public static bool Supported(this IAppPlatformable item) { return item.platforms.Supported(); }
    }
}
