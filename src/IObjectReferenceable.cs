using UnityEngine;

namespace Vellatix
{
    /// <summary>
    /// Interface of object that contain UnityEngine.Object.
    /// </summary>

    public interface IObjectReferenceable
    {
        /// <summary>
        /// Property of contained UnityEngine.Object.
        /// </summary>
        Object target { get; }
    }
}
