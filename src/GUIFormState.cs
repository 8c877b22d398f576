/*
 * Form visibility states as bit flags, so states can be combined.
 */
namespace Vellatix
{
    [System.Flags]
    public enum GUIFormState
    {
        None = 0,

        Showed = 0x0001,
        Hided = 0x0002,

        Showing = 0x0004,
        Hiding = 0x0008,
    }
}
