// Stand-in for Firebase (Firebase.FirebaseApp, DependencyStatus): there are no Firebase services here, so the
// dependency check completes with UnavailableOther.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}

	public class FirebaseApp
	{
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.UnavailableOther);
		}
	}
}
