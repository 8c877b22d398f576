/*
 * Keeps the rider shown in the customization menu in step with profile data. After login, or at
 * Start if already logged in, it rebuilds the rider data from ProfileRiders and shows the matching
 * rider. Each suit gets its own cloned rider object in _suitsCache. Switching suits hides the old
 * object and shows or creates the new one, so a suit seen before reuses its object. Suit and style
 * choices are written to the profile only when the item is bought, and the purchase handler does
 * that write when a purchase completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    /// <summary>
    /// RiderMenu provides friendly api to change rider related things like suit, style and colors etc.
	/// It also take car of instantiation of rider game objects needs to provide fast transition between
	/// customization menu and it's animation
    /// </summary>
    public class RiderMenu : CustomizationBase
    {
        /// <summary>
        /// Static events carry no arguments, so listeners read the current rider through instance
        /// or a RiderMenu they hold.
        /// </summary>
        public static event Action riderChanged;

        public static event Action suitChanged;

        public Transform riderPosition;

        ProfileRiders _profileRiders;

        Rider _rider;

        RiderData _riderData;

        object _cache;

        /// <summary>
        /// Holds one rider object per suit; RecreateRider replaces an entry whose object has been
        /// destroyed.
        /// </summary>
        readonly Dictionary<RiderSuitInfo, Rider> _suitsCache = new Dictionary<RiderSuitInfo, Rider>();

        public Rider rider { get { return _rider; } }

        public RiderData riderData { get { return _riderData; } }

        public static RiderMenu instance { get; private set; }

        protected override void Init()
        {
            instance = this;
            //Always create it before OnLoggedIn event
            _profileRiders = AppModules.GetInstance<ProfileRiders>();
        }

        void Start()
        {
            // Covers a login that finished before this component subscribed to loggedIn.
            if (AppModules.GetInstance<ServerProfile>().isLoggedIn)
            {
                OnLoggedIn();
            }
        }

        void OnEnable()
        {
            ServerProfile.loggedIn += OnLoggedIn;
            GamePurchases.itemBought += OnItemBought;
        }

        void OnDisable()
        {
            ServerProfile.loggedIn -= OnLoggedIn;
            GamePurchases.itemBought -= OnItemBought;
        }

        void OnLoggedIn()
        {
            Reset();
        }

        IEnumerator C_Cache()
        {
            var list = new List<object>();

            foreach (var info in DB.GetItems<RiderSuitInfo>())
            {
                list.Add(DBUtils.Load<ObjectRefInfo>(info, "Obj").target);
                yield return 0;
            }

            _cache = list;
        }

        /// <summary>
        /// Drops unsaved menu choices by rebuilding the rider data from the profile.
        /// </summary>
        public void Reset()
        {
            _riderData = _profileRiders.CreateRiderData();
            RecreateRider(_riderData);
        }

        public void SetSuit(RiderSuitInfo item)
        {
            // A null suit or the suit already shown does nothing.
            if (item == null || _riderData.suitInfo == item)
                return;
            // Fresh data comes from the suit's profile entry, so it carries that suit's stored
            // style rather than the one currently previewed.
            _riderData = _profileRiders.GetSuitEntry(item).CreateRiderData();
            EquipSuit();
            RecreateRider(_riderData);
            // suitChanged fires before riderChanged, after the new rider object is active.
            CommonUtils.SafeInvoke(suitChanged);
            Changed();
        }

        public void SetStyle(RiderSuitStyleInfo item)
        {
            // A style is only accepted if it belongs to the suit currently shown.
            if (item == null || _riderData.styleInfo == item || _riderData.suitInfo != item.suit)
                return;
            // The preview always shows the chosen style; the profile takes it only when it is
            // bought and differs from the stored one.
            _riderData.styleInfo = item;
            var entry = _profileRiders.GetSuitEntry(_riderData.suitInfo);
            if (entry.currentStyleInfo != item && item.IsBought())
            {
                _profileRiders.SetSuitStyle(_riderData.suitInfo, item);
            }
            RecreateRider(_riderData);
            Changed();
        }

        public void ResetStyle()
        {
            var entry = _profileRiders.GetSuitEntry(_riderData.suitInfo);
            // Goes back to the stored style; SetStyle ignores this when that style is already
            // shown.
            SetStyle(entry.currentStyleInfo);
        }

        public void EquipSuit()
        {
            RiderSuitInfo info = _riderData.suitInfo;
            // An unbought suit can be previewed, but it is not made the profile's suit.
            if (info.IsBought())
            {
                _profileRiders.riderSuit = info;
            }
        }

        public Rider RecreateRider(RiderData riderData)
        {
            Debug.Log("Recreate rider");
            // If the current rider's data has no changes against the new data, the existing rider
            // is returned without being rebuilt.
            if (_rider != null && !_rider.data.HasChanges(riderData))
            {
                Debug.Log("No changes");
                return _rider;
            }

            Rider rider;

            // A cached object destroyed elsewhere counts as missing, so it is created again and
            // the stale entry is overwritten.
            if (!_suitsCache.TryGetValue(riderData.suitInfo, out rider) || ObjectUtils.IsDestroyed(rider))
            {
                rider = InstantiateRider(riderData, riderPosition);
                _suitsCache.AddOrSet(riderData.suitInfo, rider);
            }

            if (_rider != null && _rider != rider)
            {
                // The previous suit's rider is only hidden, not destroyed, so it stays cached for
                // reuse.
                GameObjectUtils.ChangeActive(_rider.gameObject, false);
            }

            GameObjectUtils.ChangeActive(rider.gameObject, true);

            _rider = rider;
            // Data is applied before Reconstruct, so a reused rider rebuilds with the new style
            // and colours.
            _rider.Init(riderData);
            _rider.Reconstruct();
            return _rider;
        }

        static Rider InstantiateRider(RiderData riderData, Transform riderPosition)
        {
            // Clones the rider component from the rider item's "Customization" prefab and places
            // it at riderPosition.
            var rider = ((Rider)DBUtils.LoadComponent<Rider>(riderData.riderInfo, "Customization")).Clone();
            rider.transform.ResetPR(riderPosition);
            return rider;
        }

        void OnItemBought(IBuyable item)
        {
            // The reference comparison equips the previewed suit only when it is the item just
            // bought.
            if (_riderData != null && (object) _riderData.suitInfo == item)
            {
                EquipSuit();
            }

            // A suit purchase makes the previewed suit the profile's suit; a style purchase stores
            // the previewed style for the previewed suit.
            if (item is RiderSuitInfo)
            {
                _profileRiders.riderSuit = _riderData.suitInfo;
            }
            else if (item is RiderSuitStyleInfo)
            {
                _profileRiders.SetSuitStyle(_riderData.suitInfo, _riderData.styleInfo);
            }
        }

        void Changed()
        {
            CommonUtils.SafeInvoke(riderChanged);
        }

        public void SaveSuits()
        {
            // Passes straight to ProfileRiders to save the suits.
            _profileRiders.SaveSuits();
        }
    }
}
