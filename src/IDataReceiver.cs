namespace Vellatix
{
    /// <summary>
    /// Interface for data receiver object. Data receiver is work in pair with data source.
    /// </summary>

    public interface IDataReceiver
    {
        /// <summary>
        /// Priority of receiver. First is priority.
        /// </summary>
        int priority { get; }

        /// <summary>
        /// Condition that receiver is erady to receive data.
        /// </summary>
        bool receiverEnabled { get; }

        /// <summary>
        /// Update receiver.
        /// </summary>
        void UpdateReceiver();
    }
}
