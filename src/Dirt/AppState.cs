/*
 * Application connection states; an unset field reads as None, value zero.
 */
namespace Vellatix.Dirt
{
    public enum AppState
    {
        None,

        ServerConnecting,
        ServerDisconnected,

        Ready
    }
}
