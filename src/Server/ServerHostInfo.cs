/*
 * Database item that holds a server host and port.
 */
namespace Vellatix.Server {
	public class ServerHostInfo : DBItem {
		public string host;
		public int port;
	}
}
