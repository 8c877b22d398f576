namespace Vellatix
{
    /// <summary>
    /// Async initializer interface.
    /// </summary>

    public interface IAsyncInitializer
    {
        /// <summary>
        /// Property for get progress try async execution process.
        /// </summary>
        float initProgress { get; }

        /// <summary>
        /// Async startup try execution process.
        /// </summary>
        /// <param name="immediate">If true try get result immediate.</param>
        void Initialize(bool immediate);
    }
}
