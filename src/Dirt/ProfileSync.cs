/*
 * Asks the game server for a token for this profile, and links this profile to another one using
 * that profile's token. Static events are raised on success. Each command's callback is assigned
 * before start; on a failed result nothing is changed or raised.
 */
using UnityEngine;
using Vellatix.Server;
using Vellatix.Json;
using System;

namespace Vellatix.Dirt {
    public class ProfileSync : MonoBehaviour {
        public static event Action myTokenChanged;
        public static event Action profileWasSynced;

        public GameServerCommandInfo getTokenCommand;
        public GameServerCommandInfo syncWithTokeCommand;

        public string myToken;
        public DateTime myTokenFinishedAt;

        public string otherProfileToken;

        public void GetToken() {
            ServerCommand command = GameServer.instance.CreateCommand(getTokenCommand);
            command.callback = () => {
                if (command.GetResultFlag()) {
                    // Missing result fields leave an empty token and a default DateTime.
                    myToken = command.result.GetString("token", string.Empty);
                    myTokenFinishedAt = command.result.GetDateTime("finishedAt", new DateTime());
                    myTokenChanged.SafeInvoke();
                }
            };
            command.start();
        }

        public void SyncWithOherProfile() {
            ServerCommand command = GameServer.instance.CreateCommand(syncWithTokeCommand);
            // otherProfileToken must be set before this call; it is sent under the "token" key.
            command.data.Set("token", otherProfileToken);
            command.callback = () => {
                if (command.GetResultFlag()) {
                    profileWasSynced.SafeInvoke();
                }
            };
            command.start();
        }
    }
}
