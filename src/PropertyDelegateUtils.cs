/*
 * Extension methods that initialize a property delegate on first use for the requested T, then
 * read or write through it. Get and Set log failed initialization and fall back to default(T) or
 * do nothing. GetOrDefault, TryGet and TrySet do not log and report failure through a caller
 * default or a bool.
 */
namespace Vellatix {

    public static class PropertyDelegateUtils {

        /// <summary>
        /// An instance with error set is never initialized; an initialized one is reused as is, so
        /// a later call with another T still sees the delegates built for the first T.
        /// </summary>
        private static bool CheckInitialization<T>(PropertyDelegateBase property, bool log) {
            return !property.error && (property.isInitialized || property.Initialize<T>(log));
        }

        public static T Get<T>(this PropertyDelegateBase property) {
            if (!CheckInitialization<T>(property, true) || !property.canRead) {
                return default(T);
            }
            return property.GetValue<T>();
        }

        public static T GetOrDefault<T>(this PropertyDelegateBase property, T defaultValue = default(T)) {
            return CheckInitialization<T>(property, false) && property.canRead ? property.GetValue<T>() : defaultValue;
        }

        public static void Set<T>(this PropertyDelegateBase property, T value) {
            if (!CheckInitialization<T>(property, true) || !property.canWrite) {
                return;
            }
            property.SetValue(value);
        }

        public static bool TryGet<T>(this PropertyDelegateBase property, out T value, T defaultValue = default(T)) {
            value = defaultValue;
            if (!CheckInitialization<T>(property, false) || !property.canRead) {
                return false;
            }
            value = property.GetValue<T>();
            return true;
        }

        public static bool TrySet<T>(this PropertyDelegateBase property, T value) {
            if (!CheckInitialization<T>(property, false) || !property.canWrite) {
                return false;
            }
            property.SetValue(value);
            return true;
        }
    }

}
