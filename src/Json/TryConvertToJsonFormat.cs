namespace Vellatix.Json
{
    /// <summary>
    /// Delegate for converting a typed value into a json value.
    /// </summary>

    public delegate bool TryConvertToJsonFormat<T>(T value, out object jsonValue);
}
