/*
 * Holds the per-player state of each daily bonus in the database and claims bonuses through the
 * game server. Awake builds one DailyBonusEntry per DailyBonusInfo. Each profile reload feeds
 * server data into every entry, which decodes indices, cooldown timing, multiplier and slot
 * rewards. A claim sends a server command carrying the item and handles the rewards in its
 * callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Json;

namespace Vellatix.Dirt
{
public class DailyBonus : MonoBehaviour, IProfileLoader
{
    public static event Action rewardClaimed;

    [NotNullField]
    public GameServerCommandInfo claimCommand;

    /// <summary>
    /// Keyed by the info item and filled once in Awake, where Dictionary.Add throws on a duplicate
    /// info.
    /// </summary>
    private Dictionary<DailyBonusInfo, DailyBonusEntry> _entries = new Dictionary<DailyBonusInfo, DailyBonusEntry>();

    public ICollection<DailyBonusEntry> entries
    {
        get { return this._entries.Values; }
    }

    public int totalDays
    {
        get { return this.entries.First().totalDays; }
    }

    private void Awake()
    {
        foreach (DailyBonusInfo info in DB.GetItems<DailyBonusInfo>())
        {
            this._entries.Add(info, new DailyBonusEntry(info));
        }
    }

    void IProfileLoader.Reload(bool reset, ServerProfileData data)
    {
        this._entries.Values.ForEach(e => e.Reload(data));
    }

    public DailyBonusEntry GetDailyBonusEntry(DailyBonusInfo item)
    {
        return this._entries.GetValue(item);
    }

    public Coroutine ClaimDailyBonus(DailyBonusInfo item)
    {
        ServerCommand command = GameServer.instance.CreateCommand(this.claimCommand);
        command.data.Set("item", (DBItem) item);
        DailyBonusEntry entry = this.GetDailyBonusEntry(item);
        // The callback shows the rewards from the command in every case, and raises rewardClaimed
        // only when the result flag is set.
        command.callback = () =>
        {
            AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(command);
            if (command.GetResultFlag())
            {
                CommonUtils.SafeInvoke(rewardClaimed);
            }
        };
        return command.start();
    }
}

public class DailyBonusEntry : DBItemEntry<DailyBonusInfo>
{
    public int currentRowIndex;
    public int currentSlotIndex;
    public int totalDays;
    public DateTime lastUse;
    public float bonusMultiplier;
    /// <summary>
    /// One slot entry for each slot in the info, created once. _currentSlots holds the subset that
    /// has a reward item after the latest Reload.
    /// </summary>
    private List<DailyBonusSlotEntry> _slots = new List<DailyBonusSlotEntry>(10);
    private List<DailyBonusSlotEntry> _currentSlots = new List<DailyBonusSlotEntry>(10);

    public DailyBonusEntry(DailyBonusInfo info) : base(info)
    {
        for (int i = 0, count = info.slots.Length; i < count; i++)
        {
            DailyBonusSlotEntry slot = new DailyBonusSlotEntry();
            slot.bonusEntry = this;
            this._slots.Add(slot);
        }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<DailyBonusSlotEntry> currentSlots
    {
        get { return this._currentSlots.AsReadOnly(); }
    }

    public DailyBonusSlotEntry currentSlot
    {
        // Indexes the filtered _currentSlots, so it matches _slots[currentSlotIndex] only when no
        // earlier slot was filtered out.
        get { return this._currentSlots.ElementAtOrDefault(this.currentSlotIndex); }
    }

    public float cooldown
    {
        // Example: a bonusCooldown of 86400 with 86000 seconds since lastUse leaves 400, so
        // hasCooldown is true. Once the elapsed time passes the cooldown, the value turns
        // negative.
        get { return this.info.bonusCooldown - SyncTime.GetElapsedSeconds(this.lastUse); }
    }

    public bool hasCooldown
    {
        get { return this.cooldown > 0f; }
    }

    public void Reload(ServerProfileData data)
    {
        this.currentRowIndex = data.GetInt32(this.GetItemKey("currentRowIndex"));
        this.currentSlotIndex = data.GetInt32(this.GetItemKey("currentSlotIndex"));
        this.totalDays = data.GetInt32(this.GetItemKey("totalDays"));
        this.lastUse = data.GetDateTime(this.GetItemKey("lastUse"));
        this.bonusMultiplier = data.GetSingle(this.GetItemKey("bonusMultiplier"));
        // A missing slots array becomes empty, and Decode skips null data, so those slots keep
        // their previous reward data.
        var slotsData = data.data.GetArray<IDictionary<string, object>>(this.GetItemKey("slots"), ArrayUtils.EmptyArray<IDictionary<string, object>>());
        for (int i = 0; i < this._slots.Count; i++)
        {
            DailyBonusSlotEntry slot = this._slots[i];
            this.Decode(slotsData.ElementAtOrDefault(i), slot);
            slot.index = i;
            // Example: with currentSlotIndex 2, slots 0 and 1 are claimed, slot 2 is current and
            // later slots are neither.
            slot.isCurrent = i == this.currentSlotIndex;
            slot.claimed = i < this.currentSlotIndex;
        }
        this._currentSlots.SetItems(this._slots.Where(s => s.rewardData.item != null));
    }

    private void Decode(IDictionary<string, object> data, DailyBonusSlotEntry slot)
    {
        if (data == null)
            return;
        slot.rewardData.item = data.GetDBItem<DBItem>("item");
        slot.rewardData.count = data.GetInt32("count");
    }
}
}
