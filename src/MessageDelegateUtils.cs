/*
 * Extension methods that call every message delegate in an array, in order, either with no
 * argument or with one shared argument. Each element that is not yet initialized is initialized,
 * with logging, right before its call.
 */
namespace Vellatix {

    public static class MessageDelegateUtils {

        public static void Invoke<T>(this T[] messages) where T : MessageDelegateBase {
            for (int i = 0; i < messages.Length; i++) {
                Invoke(messages[i]);
            }
        }

        /// <summary>
        /// The same value is passed to every element, so each must take exactly one parameter.
        /// </summary>
        public static void Invoke<T>(this T[] messages, object value) where T : MessageDelegateBase {
            for (int i = 0; i < messages.Length; i++) {
                Invoke(messages[i], value);
            }
        }

        private static void Invoke(MessageDelegateBase message) {
            InvokeUnsafe(message);
        }

        private static void InvokeUnsafe(MessageDelegateBase message) {
            if (!message.isInitialized) {
                message.Initialize();
            }
            message.Invoke();
        }

        private static void Invoke(MessageDelegateBase message, object value) {
            InvokeUnsafe(message, value);
        }

        private static void InvokeUnsafe(MessageDelegateBase message, object value) {
            if (!message.isInitialized) {
                message.Initialize();
            }
            message.Invoke(value);
        }
    }

}
