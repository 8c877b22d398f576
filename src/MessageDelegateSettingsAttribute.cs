/*
 * Attribute that records a list of parameter types, turning null entries into object; the
 * count-only form therefore gives 2 → [object, object], and the parameterless form gives an empty
 * list.
 */
using System;

namespace Vellatix {

    public class MessageDelegateSettingsAttribute : Attribute {
        public const int None = 0;
        public readonly Type[] parameters;

        public MessageDelegateSettingsAttribute(params Type[] args) {
            if (args == null || args.Length == 0) {
                parameters = ArrayUtils.EmptyArray<Type>();
            }
            else {
                parameters = ArrayUtils.SelectArray(args, t => t ?? typeof(object));
            }
        }

        public MessageDelegateSettingsAttribute(int argsCount) : this(new Type[argsCount]) {
        }

        public MessageDelegateSettingsAttribute() : this(0) {
        }

        public int parametersCount {
            get { return parameters.Length; }
        }
    }

}
