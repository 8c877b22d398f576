/*
 * Central entry point for showing rewards: it forwards requests to the RewardQueue on the same
 * object and decodes server command results into RewardData. Decoding reads an optional game case
 * and a list of reward items, each parsed by its type string into blueprint, bike part or currency
 * data; unknown or unhandled types are dropped. Opening a reward item marks it once and raises the
 * static itemOpened event that item views listen to.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class Rewards : MonoBehaviour
	{
		/// <summary>
		/// Inside this class this nested enum hides the RewardItemType database class of the same
		/// namespace.
		/// </summary>
		public enum RewardItemType
		{
			None,
			Blueprint,
			BikePart,
			Currency
		}

		public static event System.Action<RewardItemData> itemOpened;


		/// <summary>
		/// Set in Awake; with several Rewards objects the last one to awake is kept.
		/// </summary>
		public static Rewards	instance { get; private set; }

		public bool	showingRewards { get { return _queue.releasing; } }

		RewardQueue	_queue;


		void Awake()
		{
			instance = this;
			// Needs a RewardQueue on the same GameObject; without one every queue call hits a null
			// reference.
			_queue = GetComponent<RewardQueue>();
		}

		/// <summary>
		/// Always asks the queue to release at once, so the show starts immediately unless a pass
		/// is already running.
		/// </summary>
		public void AddRewardToQueue(RewardShowRequest request) { _queue.AddReward(request, true); }
		public void AddRewardToQueue(RewardData rewardData)
		{
			RewardShowRequest request = new RewardShowRequest() { rewardData = rewardData };
			AddRewardToQueue(request);
		}

		public void OpenRewardItem(RewardItemData itemData)
		{
			// Marking before raising means the event fires only for the first open of an item.
			if (itemData.opened) return;
			itemData.opened = true;
			CommonUtils.SafeInvoke(itemOpened, itemData);
		}

		public void ShowRewardDataFromCommand(Vellatix.Server.ServerCommand command)
		{
			RewardData rewardData = GetCommandRewardData(command);
			// Nothing is queued for a failed command, which gives null, or for a reward with no
			// items.
			if (rewardData != null && rewardData.items.Any())
				AddRewardToQueue(rewardData);
		}

		public static RewardData GetCommandRewardData(Vellatix.Server.ServerCommand command)
		{
			if (command.GetResultFlag() == true)
				return DecodeRewardData(command.result.GetChildOrCreate("reward"));

			return null;
		}

		public static RewardData DecodeRewardData(IDictionary<string, object> data)
		{
			RewardData rewardData = new RewardData();
			rewardData.gameCaseInfo = data.GetDBItem<GameCaseInfo>("gameCase", null);

			var rewardsRawData = data.GetChildren<IDictionary<string, object>>("rewardItems");
			// Entries that parse to null are dropped by SelectNotNull, so the array can be shorter
			// than the raw list.
			var rewards = rewardsRawData.SelectNotNull(ParseRewardItemData).ToArray();

			// Back-links each item to its RewardData, which GUIItemViewRewardData uses to tell
			// whether an opened item belongs to it.
			rewards.ForEach(r => r.parent = rewardData);

			rewardData.items = rewards;

			return rewardData;
		}

		public static RewardItemData ParseRewardItemData(IDictionary<string, object> jsonObject)
		{
			string typeString = jsonObject.GetString("rewardItemType", string.Empty);

			RewardItemType type;
			if (EnumUtils.TryParseEnum(typeString, true, out type) == false)
			{
				// Unparseable types are logged and return null, so the item is dropped rather than
				// failing the whole reward.
				Debug.LogWarningFormat("Unkown reward type: \"{0}\"", typeString);
				return null;
			}

			// A type that parses but has no case here, such as None, also yields null and is
			// dropped.
			switch (type)
			{
			case RewardItemType.Blueprint:		return CreateBlueprintReward(jsonObject);
			case RewardItemType.BikePart:		return CreateBikePartReward(jsonObject);
			case RewardItemType.Currency:		return CreateCurrencyReward(jsonObject);
			}

			return null;
		}

		public static RewardItemBlueprintData CreateBlueprintReward(IDictionary<string, object> jsonObject)
		{
			// Missing fields fall back to a null item and a count of 0.
			return new RewardItemBlueprintData(
				jsonObject.GetDBItem<BikeBlueprintInfo>("item", null),
				jsonObject.GetInt32("count", 0));
		}

		public static RewardItemBikePartData CreateBikePartReward(IDictionary<string, object> jsonObject)
		{
			// The bike part is decoded whole from the "bikePart" child.
			BikePartData partData = jsonObject.GetChildOrCreate("bikePart").CreateDecoding<BikePartData>();
			return new RewardItemBikePartData(partData);
		}

		public static RewardItemCurrencyData CreateCurrencyReward(IDictionary<string, object> jsonObject)
		{
			// Same fallbacks as blueprints: a null currency and a count of 0.
			return new RewardItemCurrencyData(
				jsonObject.GetDBItem<GameCurrencyInfo>("item", null),
				jsonObject.GetInt32("count", 0));
		}
	}
}
