/*
 * Seasons view that reads the current season, its timers and pending season results from
 * RankedSeasons, using the module reference cached when the view is shown.
 */
using Vellatix.Dirt;
using System.Collections.ObjectModel;
using System.Linq;
using Vellatix.Collections;

namespace Vellatix.Dirt.Views
{
	public class GUIViewSeasons : GUIView
	{
		private RankedSeasons	_module;

		public override bool					sourceEnabled => base.sourceEnabled && currentSeasonData != null;
		public SeasonData					currentSeasonData => _module.currentSeasonData;
		public bool							hasSeasonResult => _module.hasSeasonResult;
		/// <summary>
		/// Takes the first result in collection order, whereas the claim action picks the lowest
		/// index.
		/// </summary>
		public SeasonResultData			seasonResult => _module.seasonResults.FirstOrDefault();
		public int							currentSeasonIndex => currentSeasonData.index;
		public float						secondsToEnd => currentSeasonData.secondsBeforeEnd;
		public bool							seasonIsActive => currentSeasonData.seasonIsActive;
		public float						secondsToNextSeason => currentSeasonData.secondBeforeNextStart;
		public bool							nextSeasonTimeout => secondsToNextSeason <= 0f;
		public ReadOnlyCollection<object>	seasonPoints => PlayerRankUtils.seasonPoints;

		protected override void OnShow()
		{
			// _module is assigned only here, so properties that use it need OnShow to have run
			// first.
			_module =	AppModules.GetInstance<RankedSeasons>();
		}

		public void	ClaimReward()
		{
			_module.ClaimSeasonReward();
		}
	}
}
