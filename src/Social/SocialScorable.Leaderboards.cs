using System;

namespace Vellatix.Social
{
    /// <summary>
    /// Leaderboards of a social platform; each platform's subclass does the work.
    /// </summary>
    public partial class SocialScorable
    {
        public virtual void ReportScore(int score, string leaderboardId, Action<bool> callback)
        {
            throw new NotImplementedException();
        }

        public virtual void ShowLeaderboard(string leaderboardId)
        {
            throw new NotImplementedException();
        }

        public virtual void ShowLeaderboards()
        {
            throw new NotImplementedException();
        }
    }
}
