/*
 * Periodically polls the server for the online user count. A looping coroutine waits for the next
 * refresh time and for a logged-in profile, then runs the configured command. On success it stores
 * the count and raises activityChanged, and it schedules the next poll refreshDelay seconds later.
 */
using Vellatix.Json;
using System;
using UnityEngine;
using System.Collections;
using Vellatix.Server;
using Vellatix.Dirt;

namespace Vellatix.Dirt {

public class GameServerActivity : MonoBehaviour
{
    public int onlineUsersCount { get; private set; }

    public GameServerCommandInfo getOnlineUsersCommand;

    public float refreshDelay;

    public static event Action activityChanged;

    /// <summary>
    /// A realtime timestamp that starts at zero, so the first poll runs immediately.
    /// </summary>
    private float _nextUpdateOfOnlineUsers;

    private IEnumerator C_UpdateOnlineUsersCount()
    {
        while (true)
        {
            while (Time.realtimeSinceStartup < _nextUpdateOfOnlineUsers)
            {
                yield return 0;
            }
            var serverProfile = AppModules.GetInstance<ServerProfile>();
            while (!serverProfile.isLoggedIn)
            {
                yield return 0;
            }
            var command = GameServer.instance.CreateCommand(getOnlineUsersCommand);
            yield return command.start();
            if (command.GetResultFlag())
            {
                // Keeps the previous count if the result lacks the key.
                onlineUsersCount = command.result.GetInt32("onlineUsersCount", onlineUsersCount);
                activityChanged.SafeInvoke();
            }
            _nextUpdateOfOnlineUsers = Time.realtimeSinceStartup + refreshDelay;
        }
    }

    public void StartUpdateOnlineUsers()
    {
        this.RestartCoroutine(C_UpdateOnlineUsersCount);
    }

    public void StopUpdaeOnlineUsers()
    {
        this.StopCoroutine(C_UpdateOnlineUsersCount);
    }
}

}
