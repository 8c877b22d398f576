/*
 * Coroutine action that shows the message popup for each pending season result, lowest index
 * first, and waits for each popup to close before checking for another.
 */
using System.Collections;
using Vellatix.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionClaimSeasonRewards : AppActionCoroutine
	{
		public GUIPopupInfo	messagePopup;

		protected override IEnumerator C_Action()
		{
			var module = AppModules.GetInstance<RankedSeasons>();
			var popups = GUIPopups.instance;

			while ( module.hasSeasonResult )
			{
				var seasonResult = module.seasonResults.MinElement( i => i.index );

				yield return popups.Show( messagePopup, ShowOptions.Force, seasonResult );

				// Waits a frame at a time until the popup closes, so hasSeasonResult is rechecked
				// only after that.
				while ( popups.IsShowed( messagePopup ) ) { yield return 0; }
			}
		}
	}
}
