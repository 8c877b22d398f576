/*
 * Starts and stops a network connection and reports either one in progress.
 */
namespace Vellatix.Dirt
{
    public interface INetworkConnector
    {
        bool IsConnecting ();
        bool IsDisconnecting ();

        void Connect (NetworkConnectData data);
        void Disconnect ();
    }
}
