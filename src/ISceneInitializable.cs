using System.Collections;

namespace Vellatix
{
    /// <summary>
    /// Interface of iterable object on RuntimeProcessSceneController.
    /// </summary>

    public interface ISceneInitializable
    {
        /// <summary>
        /// Iterance method is called from RuntimeProcessSceneController.
        /// </summary>
        /// <returns>Current iteration.</returns>
        IEnumerator C_Initialization();

        /// <summary>
        /// Priority of iterable object.
        /// </summary>
        int priority { get; }
    }
}
