/*
 * A GUI frame whose ClearCache drops the cached players of every registered leaderboard.
 */
namespace Vellatix.Dirt
{
	public class GUIViewLeaderboards : GUIViewFrame
	{

		#region Methods

		public void ClearCache()
		{
			GameLeaderboards.instance.ClearCache();
		}

		#endregion
	}
}
