namespace Vellatix
{
    /// <summary>
    /// Interface for object, that is declare source of data.
    /// </summary>

    public interface IDataSource
    {
        /// <summary>
        /// Condition that source ready to emit data.
        /// </summary>
        bool sourceEnabled { get; }

        /// <summary>
        /// List of data receivers.
        /// </summary>
        DataEventReceivers receivers { get; }
    }
}
