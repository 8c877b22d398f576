using System.Collections.Generic;

namespace Vellatix.Json
{
    /// <summary>
    /// Interface of class object wich can be wrapped into json object.
    /// </summary>

    public interface IJsonCoding
    {
        void Encode(IDictionary<string, object> jsonObject);
    }
}
