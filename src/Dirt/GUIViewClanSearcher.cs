/*
 * View over the ClansSearcher module for finding clans by name. The typed name, the searching flag
 * and the results all live in the module, so they outlast this view. The view only forwards calls
 * and redraws when ClansSearcher reports new results.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    using UnityEngine;

    public class GUIViewClanSearcher : GUIView
    {
        public ClansSearcher module
        {
            get
            {
                return AppModules.GetInstance<ClansSearcher>();
            }
        }

        public string clanName
        {
            get
            {
                return this.module.clanName;
            }

            set
            {
                // Stored in the module rather than the view, so the value survives the view being
                // disabled.
                this.module.clanName = value;
                this.OnBehaviourUpdated();
            }
        }

        public bool searching
        {
            get
            {
                return this.module.searching;
            }
        }

        public List<ClanData> searchResult
        {
            get
            {
                return this.module.searchResult;
            }
        }

        public bool hasSearchResult
        {
            get
            {
                return this.module.hasSearchResult;
            }
        }

        public bool hasClans
        {
            get
            {
                // Unlike hasSearchResult, this is true only when the result list holds at least
                // one clan.
                return this.searchResult.Any();
            }
        }

        public void FindClans()
        {
            // Passes true, where FindClansWithoutFilter passes false. The immediate redraw picks
            // up the module's state as the call leaves it; later results arrive through
            // searchResultChanged.
            this.module.FindClans(true);
            this.OnBehaviourUpdated();
        }

        public void FindClansWithoutFilter()
        {
            this.module.FindClans(false);
            this.OnBehaviourUpdated();
        }

        public void ResetSearch()
        {
            // Unlike the other actions, this one requests no redraw.
            this.module.ResetSearch();
        }

        public void ResetFilter()
        {
            this.module.ResetFilter();
            this.OnBehaviourUpdated();
        }

        private void OnEnable()
        {
            ClansSearcher.searchResultChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            ClansSearcher.searchResultChanged -= this.OnBehaviourUpdated;
        }
    }
}
