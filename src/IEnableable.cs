namespace Vellatix
{
    /// <summary>
    /// Interface of object that can be enable and disable.
    /// </summary>

    public interface IEnableable
    {
        ///<summary>
        /// Enabling flag property. 
        ///</summary>
        bool enabled { get; }
    }
}
