/*
 * View that lists entries about other games from the database, sorted by index, through a static
 * CachedQueries shared by every instance; hasGames is true when any entry exists.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIViewOtherGames : GUIView
    {
        private static CachedQueries _queries = new CachedQueries();

        public OtherGameInfo[] games
        {
            get
            {
                return _queries.Query(() => DB.GetItems<OtherGameInfo>().ToArraySorted(i => i.index));
            }
        }

        public bool hasGames
        {
            get { return games.Any(); }
        }
    }
}
