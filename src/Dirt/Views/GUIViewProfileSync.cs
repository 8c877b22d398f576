namespace Vellatix.Dirt.Views
{
	// Linking another device (ProfileSync) on a screen: this device's token, the other device's token and the two commands.
	public class GUIViewProfileSync : GUIView
	{
		public ProfileSync profileSync
		{
			get { return AppModules.GetInstance<ProfileSync>(); }
		}

		public string myToken
		{
			get { return profileSync.myToken; }
		}

		public string otherProfileToken
		{
			get { return profileSync.otherProfileToken; }
			set { profileSync.otherProfileToken = value; }
		}

		private void OnEnable()
		{
			ProfileSync.myTokenChanged += OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			ProfileSync.myTokenChanged -= OnBehaviourUpdated;
		}

		public void GetToken()
		{
			profileSync.GetToken();
		}

		public void SyncWithOherProfile()
		{
			profileSync.SyncWithOherProfile();
		}
	}
}
