/*
 * Abstraction over a networking backend: network time, connection state, and room queries and
 * control, including the room master and kicking players.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using UnityEngine;

namespace Vellatix.Dirt
{
    public interface IGameNetwork
    {
        string networkName { get; }
        
        double GetNetworkTime ();
        /// <summary>
        /// Because the millisecond value is an int, it can hold at most 2,147,483,647 ms, about
        /// 24.8 days.
        /// </summary>
        int GetNetworkTimeMilliseconds ();

        bool IsNetworkConnected ();
        bool IsNetworkReady ();

        bool IsInRoom ();
        bool IsRoomMaster ();

        bool IsConnecting ();
        bool IsDisconnecting ();

        int GetRoomPlayerCount ();

        void CloseRoom ();

        IRoomPlayer GetRoomMasterPlayer();
        IList<IRoomPlayer> GetRoomPlayers ();

        void KickPlayer (IRoomPlayer player);
    }
}
