/*
 * A database item that describes one frame menu entry and gives its notice settings and lock list
 * to code that works through IGameNoticeable and ILockable.
 */
namespace Vellatix.Dirt
{
    [DBText("Title")]
    public class GUIFrameMenuElementInfo : DBItem, IGameNoticeable, ILockable
    {
        /// <summary>
        /// Sort key that the hangar menu camera view uses when it picks a start point.
        /// </summary>
        public int prioroty;

        [NotNullField]
        public GUIFrameInfo frameInfo;

        public bool enabled = true;
        public bool useTutorial = true;

        public GameNoticeInfo noticeInfo;

        [NotNullField]
		public ItemLockData[] lockItems;

		/// <summary>
		/// This explicit implementation gives ILockable callers the same array as the public field.
		/// </summary>
		ItemLockData[] ILockable.lockItems
		{
			get { return lockItems; }
		}

        GameNoticeInfo IGameNoticeable.noticeInfo
        {
            get { return noticeInfo; }
        }
    }
}
