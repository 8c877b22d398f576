/*
 * Requests the local player's ride results from the game server and keeps what comes back.
 * GetRewards waits for login, then builds the level module's finish command. The command carries
 * each quest handler's steps, the level name, and the finish position and time. After the command
 * runs, the coroutine stores the reward flag, currencies, rating change and game case, and then
 * fires finishRide. localPlayerGetRewards fires after gettingRewards returns to false.
 * Ride.clearState stops a pending request and resets all stored results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt {
public class RideReward : MonoBehaviour {
    public bool                 hasReward         { get; private set; }
    public bool                 gettingRewards    { get; private set; }
    public CurrencyRewardData[] rewardCurrencies  { get; private set; }
    public int                  ratingDelta       { get; private set; }
    public GameCaseInfo         gameCaseInfo      { get; private set; }

    public static event Action localPlayerGetRewards;
    public static event Action<IPlayableInfo> finishRide;

    void OnEnable() {
        Ride.clearState += OnClearState;
    }

    void OnDisable() {
        Ride.clearState -= OnClearState;
    }

    void OnClearState() {
        StopAllCoroutines();

        hasReward        = false;
        gettingRewards   = false;
        rewardCurrencies = ArrayUtils.EmptyArray<CurrencyRewardData>();
        ratingDelta      = 0;
        gameCaseInfo     = null;
    }

    public Coroutine GetRewards() {
        return StartCoroutine(C_GetRewards());
    }

    protected virtual IEnumerator C_GetRewards() {
        gettingRewards = true;
        yield return StartCoroutine(C_FinishLevel());
        gettingRewards = false;

        OnGetRewards();
    }

    IEnumerator C_FinishLevel() {
        var serverProfile = AppModules.GetInstance<ServerProfile>();
        while (!serverProfile.isLoggedIn) {
            yield return 0;
        }

        var ride = Ride.instance;

        var levelInfo      = ride.levelInfo;
        var localRidePlayer = ride.localPlayer;

        var module  = levelInfo.GetModule();
        var command = GameServer.instance.CreateCommand(module.finishRideCommand);

        // Every RideQuestStepsHandler under the Ride object reports its count under its own
        // resultKey.
        var questSteps = ride.GetComponentsInChildren<RideQuestStepsHandler>();
        foreach (var handler in questSteps) {
            command.data.Set(handler.resultKey, handler.GetSteps());
        }

        // A player who did not finish is sent -1 for both position and time.
        var finished = localRidePlayer.stateData.finished;

        var rideResultPosition = finished ? localRidePlayer.stateData.rideResultPosition : -1;
        var rideResultTime     = finished ? localRidePlayer.stateData.rideTime : -1f;

        command.data.Set("item", levelInfo.name);
        command.data.Set("position", rideResultPosition);
        command.data.Set("time", rideResultTime);

        yield return command.start.Invoke();

        LoadReward(command);

        finishRide.SafeInvoke(levelInfo);
    }

    void LoadReward(ServerCommand command) {
        hasReward        = command.GetResultFlag();
        rewardCurrencies = GetCurrencies(command.result);
        ratingDelta      = command.result.GetInt32("ratingDelta");
        gameCaseInfo     = command.result.GetDBItem<GameCaseInfo>("gameCase");
    }

    protected void OnGetRewards() {
        localPlayerGetRewards.SafeInvoke();
    }

    /// <summary>
    /// Keeps only decoded rewards that name a resource and have a positive count. For example, an
    /// entry with count 0 is dropped.
    /// </summary>
    public static CurrencyRewardData[] GetCurrencies(IDictionary<string, object> jsonObject) {
        return jsonObject.GetDecodings<CurrencyRewardData>("rewardCurrencies")
            .Where(r => r.gameResource != null && r.count > 0)
            .ToArray();
    }
}
}
