/*
 * Works out the player's division from the ratings that the ride's global ranked level module
 * holds at start and at finish. It then shows the earn or lose division popup and waits until that
 * popup closes.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
	public class RideActionCheckRank : AppActionCoroutine
	{
		public	GUIPopupInfo	earnDivisionPopupInfo;
		public	GUIPopupInfo	loseDivisionPopupInfo;


		protected override IEnumerator C_Action()
		{
			RideGlobalRankedLevelModule module = Ride.instance.GetComponentInChildren<RideGlobalRankedLevelModule>();
			GameDivisionInfo startDivision = PlayerRankUtils.GetDivision(module.myRatingAtStart);
			GameDivisionInfo finishDivision = PlayerRankUtils.GetDivision(module.myRatingAtFinish);

			// Divisions are compared by their ratings, so an unchanged division shows no popup.
			if (PlayerRankUtils.GetRating(startDivision) < PlayerRankUtils.GetRating(finishDivision))
				yield return StartCoroutine(C_WaitPopup(earnDivisionPopupInfo));
			else if (PlayerRankUtils.GetRating(startDivision) > PlayerRankUtils.GetRating(finishDivision))
				yield return StartCoroutine(C_WaitPopup(loseDivisionPopupInfo));
		}

		IEnumerator C_WaitPopup(GUIPopupInfo popupInfo)
		{
			yield return GUIPopups.instance.Show(popupInfo);
			while (GUIGame.IsPopupShowed(popupInfo))
				yield return 0;
		}
	}
}
