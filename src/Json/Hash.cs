/*
 * A string-keyed dictionary that parses from JSON text and writes back to it with MiniJSON; a null
 * or empty string gives an empty instance.
 */
#region

using System.Collections.Generic;

#endregion

namespace Vellatix.Json
{
    public class Hash : Dictionary<string, object>
    {
        public static Hash FromString(string str)
        {
            return str.IsNullOrEmpty() ? new Hash() : MiniJSON.jsonDecode(str) as Hash;
        }

        public override string ToString()
        {
            return MiniJSON.jsonEncode(this);
        }
    }
}
