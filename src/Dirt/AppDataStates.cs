/*
 * Exposes app and server-profile flags to data bindings. Each read resolves the modules again
 * through AppModules.
 */
using Vellatix;
using Vellatix.Binding;

namespace Vellatix.Dirt {

public class AppDataStates : DataSource {

	public App app {
		get {
			return AppModules.GetInstance<App>();
		}
	}

	public ServerProfile serverProfile {
		get {
			return AppModules.GetInstance<ServerProfile>();
		}
	}

	/// <summary>
	/// Reads the boolean value of the terms-of-use setting held by App.
	/// </summary>
	public bool termsOfUseAccepted {
		get {
			return app.termsOfUseInfo.boolean;
		}
	}

	public bool isObsoleteAppVersion {
		get {
			return serverProfile.isObsoleteVersion;
		}
	}

}

}
