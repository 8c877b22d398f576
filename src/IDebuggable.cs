namespace Vellatix
{
    /// <summary>
    /// The object debug setting interface.
    /// </summary>

    public interface IDebuggable
    {
        /// <summary>
        /// Structure that contains the debugging settings of the object inherited from the IDebuggable interface.
        /// </summary>
        DebugSettings debugSettings { get; }
    }
}
