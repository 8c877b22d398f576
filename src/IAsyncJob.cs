namespace Vellatix
{
    /// <summary>
    /// Async job interface.
    /// </summary>

    public interface IAsyncJob
    {
        /// <summary>
        /// Property for indication started process.
        /// </summary>
        bool started { get; }

        /// <summary>
        /// Property for indication complite process.
        /// </summary>
        bool done { get; }

        /// <summary>
        /// Method for start process of async job.
        /// </summary>
        /// <returns>True if started success.</returns>
        bool Start();
    }

    /// <summary>
    /// Async job interface.
    /// </summary>
    /// <typeparam name="T">Type of async job result.</typeparam>

    public interface IAsyncJob<T> : IAsyncJob
    {
        /// <summary>
        /// Property for get result of async job.
        /// </summary>
        T result { get; }
    }
}
