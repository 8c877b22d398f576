/*
 * Checks and fixes Firebase dependencies on start and logs the status, then whether Firebase is
 * ready or which status blocked it.
 */
using Firebase;
using UnityEngine;

public class FirebaseIntegrationCheck : MonoBehaviour
{
	private void Start()
	{
		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(
			task =>
			{
				// Read inside the continuation, after the check task has completed.
				var dependencyStatus = task.Result;
				
				Debug.LogError( string.Format("Firebase status :" + dependencyStatus.ToString()));
				
				if (dependencyStatus == DependencyStatus.Available)
				{
					Debug.LogError( string.Format("Firebase ready to use").ToString());
				}
				else
				{
					Debug.LogError(
						string.Format(
							"Could not resolve all Firebase dependencies: {0}",
							dependencyStatus));
				}
				
			});

		
	}
}
