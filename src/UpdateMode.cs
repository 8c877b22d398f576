namespace Vellatix
{
    /// <summary>
    /// Update modes that can be performed programmatically.
    /// </summary>
    public enum UpdateMode
    {
        /// <summary>
        /// Notify all MonoBehaviour-derived under this object that Update(). Method.
        /// </summary>
        Update,

        /// <summary>
        /// Notify all MonoBehaviour-derived under this object that LateUpdate(). Method.
        /// </summary>
        LateUpdate,

        /// <summary>
        /// Notify all MonoBehaviour-derived under this object that FixedUpdate(). Method.
        /// </summary>
        FixedUpdate
    }
}
