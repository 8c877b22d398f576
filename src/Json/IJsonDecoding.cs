using System.Collections.Generic;

namespace Vellatix.Json
{
    /// <summary>
    /// Delegate for converting a json value into a typed value.
    /// </summary>

    public delegate bool TryConvertFromJsonFormat<T>(object jsonValue, out T value);

    /// <summary>
    /// Interface of class object wich can be unwraped from json object.
    /// </summary>

    public interface IJsonDecoding
    {
        void Decode(IDictionary<string, object> jsonObject);
    }
}
