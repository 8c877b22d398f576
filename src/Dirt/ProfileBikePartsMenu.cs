/*
 * Splits the profile's bike parts by part type into pages sized to fit the screen width. Each part
 * type gets one container, built in Awake, that holds its parts and the pages made from them. When
 * the profile's parts change or the screen is resized to a new page size, every type's pages are
 * rebuilt and pagesChanged is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikePartPageContainer {
        public List<BikePartData> bikeParts = new List<BikePartData>();
        public List<BikePartPageMenuItem> pageMenuItems = new List<BikePartPageMenuItem>();

        /// <summary>
        /// partsPerPage must be above zero; the caller keeps it at 1 or more. For 45 parts at 20
        /// per page, CeilToInt(2.25) gives 3 pages: parts 0–19 go to page 1, 20–39 to page 2 and
        /// 40–44 to page 3. No parts gives no pages.
        /// </summary>
        public void UpdatePages(int partsPerPage) {
            // Existing page objects are reused, so their old parts are cleared first, or parts
            // would be listed twice after a rebuild.
            pageMenuItems.ForEach(i => i.bikeParts.Clear());

            var neededPageCount = Mathf.CeilToInt((float) bikeParts.Count / partsPerPage);

            if(pageMenuItems.Count > neededPageCount) {
                pageMenuItems.RemoveRange(neededPageCount, pageMenuItems.Count - neededPageCount);
            } else while(pageMenuItems.Count < neededPageCount)
                pageMenuItems.Add(new BikePartPageMenuItem());

            // Page numbers are renumbered from 1 each time, because pages may have been added or
            // removed.
            for(var i = 0; i < pageMenuItems.Count; i++)
                pageMenuItems[i].pageNumber = i + 1;

            for(var i = 0; i < bikeParts.Count; i++) {
                var j = i/partsPerPage;
                pageMenuItems[j].bikeParts.Add(bikeParts[i]);
            }
        }
    }

    public class BikePartPageMenuItem {
        public int pageNumber;
        public List<BikePartData> bikeParts = new List<BikePartData>();
    }

    public class BikePartTypeMenuItem {
        public BikePartType partType;
        public BikePartPageContainer pageContainer = new BikePartPageContainer();
    }

    public class ProfileBikePartsMenu : MonoBehaviour {
        /// <summary>
        /// Recomputed in Awake and on resize whenever elementSize is above zero, so the inspector
        /// value holds only when elementSize is 0 or less.
        /// </summary>
        public int bikePartsPerPage = 20;
        public int elementSize = 250;

        private Dictionary<BikePartType, BikePartTypeMenuItem> _partTypeMenuItems = new Dictionary<BikePartType, BikePartTypeMenuItem>();

        public static event Action pagesChanged;

        private void OnEnable() {
            ProfileBike.partsChanged += UpdateParts;
            UICamera.onScreenResize += OnScreenResize;
        }

        private void OnDisable() {
            ProfileBike.partsChanged -= UpdateParts;
            UICamera.onScreenResize -= OnScreenResize;
        }

        /// <summary>
        /// One entry is made for every part type, so GetMenuItem in UpdateParts always finds one
        /// for the same type list.
        /// </summary>
        private void Awake() {
            foreach(var partType in DB.GetItems<BikePartType>()) {
                var menuItem = new BikePartTypeMenuItem { partType = partType };
                _partTypeMenuItems.Add(partType, menuItem);
            }

            UpdateElementCount();
        }

        public BikePartTypeMenuItem GetMenuItem(BikePartType item) {
            return _partTypeMenuItems.GetValue(item);
        }

        private void UpdateParts() {
            var profileBike = AppModules.GetInstance<ProfileBike>();
            var currentBikeParts = profileBike.bikeParts;

            var partTypes = DB.GetItems<BikePartType>();
            foreach(var partType in partTypes) {
                var pageContainer = GetMenuItem(partType).pageContainer;
                pageContainer.bikeParts.Clear();
                pageContainer.bikeParts.SetItems(currentBikeParts.Where(i => i.partType == partType));

                pageContainer.UpdatePages(bikePartsPerPage);
            }

            pagesChanged.SafeInvoke();
        }

        /// <summary>
        /// The screen width is converted into UI units through the first UIRoot's
        /// activeHeight/Screen.height. At 1920x1080 with activeHeight 720 the scale is 0.667, the
        /// scaled width is 1280, and 1280/250 = 5.12 floors to 5 parts per page, with 1 as the
        /// lowest value.
        /// </summary>
        private void UpdateElementCount() {
            if(elementSize <= 0)
                return;

            var uiRoot = UIRoot.list.FirstOrDefault();
            var scale = uiRoot == null ? 1f : (float) uiRoot.activeHeight/Screen.height;

            bikePartsPerPage = Mathf.Max(1, Mathf.FloorToInt((Screen.width*scale)/elementSize));

            Debug.LogFormat("Scale: {0}; Width: {1}; Scaled width: {2}", scale, Screen.width, scale*Screen.width);
        }

        /// <summary>
        /// Pages are rebuilt only when the per-page count actually changes, not on every resize.
        /// </summary>
        private void OnScreenResize() {
            var lastCount = bikePartsPerPage;
            UpdateElementCount();

            if(lastCount != bikePartsPerPage) UpdateParts();
        }
    }
}
