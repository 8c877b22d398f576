/*
 * Converts self-encoding objects to dictionaries and turns dictionaries into JSON text. The text
 * is compact or passed through JsonFormatter for layout.
 */
using System.Collections.Generic;

namespace Vellatix.Json
{
    public static class JsonUtils
    {
        public static IDictionary<string, object> ToJsonObject(this IJsonCoding coding)
        {
            var jsonObject = new Hash();
            coding.Encode(jsonObject);
            return jsonObject;
        }

        /// <summary>
        /// The formatter works on the serialized string, so formatting costs a second pass over the
        /// text.
        /// </summary>
        public static string ToString(this IDictionary<string, object> jsonObject, bool formatted)
        {
            var jsonString = MiniJSON.Serialize(jsonObject);

            if (formatted)
            {
                var formatter = new JsonFormatter(jsonString);

                jsonString = formatter.Format();
            }

            return jsonString;
        }

        /// <summary>
        /// Serialization sits inside delegates, so it happens only when PrintUtils.PrintQuery calls
        /// them and reflects the dictionary's contents at that time. The formatted query reuses the
        /// plain one and then formats its text.
        /// </summary>
        public static PrintUtils.PrintQuery ToPrintQuery(this IDictionary<string, object> jsonObject, bool formatted)
        {
            var jsonQuery = new PrintUtils.PrintQuery(() => MiniJSON.Serialize(jsonObject));

            if (!formatted)
            {
                return jsonQuery;
            }

            var formattedQuery = new PrintUtils.PrintQuery(() =>
            {
                var jsonString = jsonQuery.ToString();
                var formatter = new JsonFormatter(jsonString);
                return formatter.Format();
            });

            return formattedQuery;
        }
    }
}
