namespace Vellatix
{
    /// <summary>
    /// State of GUIModule form showing/hiding indication.
    /// </summary>

    public enum GUIModuleState
    {
        None,

        /// <summary>
        /// Is form hiding.
        /// </summary>
        Hiding,

        /// <summary>
        /// Is form showing.
        /// </summary>
        Showing,

        /// <summary>
        /// The form is ready to show or hide.
        /// </summary>
        Ready
    }
}
