/*
 * Extension helpers over PhotonNetwork for remote calls, custom properties and message targets.
 * The RPC overloads take a method group instead of a string and send the delegate's method name,
 * so the call stays tied to the receiving method; each one passes true as the fourth argument of
 * PhotonNetwork.RPC. Property setters read the whole custom property table, change one key and
 * send the whole table back. Hash values travel as strings, and the message target helpers always
 * install a new set rather than changing the current one.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Json;

namespace Vellatix.Dirt.Photon
{
    public static class PhotonUtils
    {
        /// <summary>
        /// Untyped form: the parameters array is passed on as the argument list, so its length and
        /// element types must match the receiving method.
        /// </summary>
        public static void RPC(this PhotonView photonView, Delegate d,
            PhotonTargets targets, params object[] parameters)
        {
            PhotonNetwork.RPC(photonView, d.Method.Name, targets, true, parameters);
        }

        public static void RPC(this PhotonView photonView, Action method,
            PhotonTargets targets)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targets, true);
        }

        /// <summary>
        /// The PhotonMessageInfo parameter is never sent; only the listed arguments travel, and the
        /// receiving side supplies the info itself.
        /// </summary>
        public static void RPC(this PhotonView photonView, Action<PhotonMessageInfo> method,
            PhotonTargets targets)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targets, true);
        }

        public static void RPC<T1>(this PhotonView photonView, Action<T1> method,
            PhotonTargets targets, T1 arg1)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, arg1);
        }

        public static void RPC<T1>(this PhotonView photonView, Action<T1, PhotonMessageInfo> method,
            PhotonTargets targets, T1 arg1)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, arg1);
        }

        public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2> method,
            PhotonTargets targets, T1 arg1, T2 arg2)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, arg1, arg2);
        }

        public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2, PhotonMessageInfo> method,
            PhotonTargets targets, T1 arg1, T2 arg2)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, arg1, arg2);
        }

        /// <summary>
        /// These overloads mirror the ones above but deliver to a single player instead of a target
        /// group.
        /// </summary>
        public static void RPC(this PhotonView photonView, Delegate d,
            PhotonPlayer targetPlayer, params object[] parameters)
        {
            PhotonNetwork.RPC(photonView, d.Method.Name, targetPlayer, true, parameters);
        }

        public static void RPC(this PhotonView photonView, Action method,
            PhotonPlayer targetPlayer)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true);
        }

        public static void RPC(this PhotonView photonView, Action<PhotonMessageInfo> method,
            PhotonPlayer targetPlayer)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true);
        }

        public static void RPC<T1>(this PhotonView photonView, Action<T1> method,
            PhotonPlayer targetPlayer, T1 arg1)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, arg1);
        }

        public static void RPC<T1>(this PhotonView photonView, Action<T1, PhotonMessageInfo> method,
            PhotonPlayer targetPlayer, T1 arg1)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, arg1);
        }

        public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2> method,
            PhotonPlayer targetPlayer, T1 arg1, T2 arg2)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, arg1, arg2);
        }

        public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2, PhotonMessageInfo> method,
            PhotonPlayer targetPlayer, T1 arg1, T2 arg2)
        {
            PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, arg1, arg2);
        }

        /// <summary>
        /// The stored value is cast with (T), so a stored type that differs from T throws; for
        /// example a value stored as int and read as long fails to unbox.
        /// </summary>
        public static T GetPlayerProperty<T>(this PhotonPlayer player,
            string name, T defaultValue = default(T))
        {
            var props = player.customProperties;
            return (T) props.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sends the full property table with the new value, so every key the player already holds
        /// is sent again along with it.
        /// </summary>
        public static void SetPlayerProperty(this PhotonPlayer player,
            string name, object value)
        {
            var props = player.customProperties;
            props.AddOrSet(name, value);
            player.SetCustomProperties(props);
        }

        /// <summary>
        /// Returns false and changes nothing when the player is not the local one.
        /// </summary>
        public static bool SetLocalPlayerProperty(this PhotonPlayer player,
            string name, object value)
        {
            if (!player.isLocal)
            {
                Debug.LogError("Can't set property into other player");
                return false;
            }
            player.SetPlayerProperty(name, value);
            return true;
        }

        /// <summary>
        /// A missing or empty string gives null, so callers must handle a null Hash.
        /// </summary>
        public static Hash GetPlayerHash(this PhotonPlayer player,
            string name)
        {
            var str = player.GetPlayerProperty<string>(name);
            return string.IsNullOrEmpty(str) ? null : Hash.FromString(str);
        }

        /// <summary>
        /// Stored as the Hash's string form, which GetPlayerHash turns back with Hash.FromString.
        /// </summary>
        public static void SetPlayerHash(this PhotonPlayer player,
            string name, Hash hash)
        {
            player.SetPlayerProperty(name, hash.ToString());
        }

        public static bool SetLocalPlayerHash(this PhotonPlayer player,
            string name, Hash hash)
        {
            return player.SetLocalPlayerProperty(name, hash.ToString());
        }

        public static T GetRoomProperty<T>(this RoomInfo room,
            string name, T defaultValue = default(T))
        {
            var props = room.customProperties;
            return (T) props.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Same read, change and send pattern as SetPlayerProperty, but on the room's table.
        /// </summary>
        public static void SetRoomProperty(this Room room,
            string name, object value)
        {
            var props = room.customProperties;
            props.AddOrSet(name, value);
            room.SetCustomProperties(props);
        }

        /// <summary>
        /// Only the master client may write; other clients get false and an error log.
        /// </summary>
        public static bool SetMaterRoomProperty(this Room room, 
            string name, object value)
        {
            if (!PhotonNetwork.isMasterClient)
            {
                Debug.LogError("Can't set property into room - player is not master");
                return false;
            }
            room.SetRoomProperty(name, value);
            return true;
        }

        /// <summary>
        /// Replaces the whole set of objects that receive Photon messages with exactly the given
        /// ones.
        /// </summary>
        public static void SetPhotonMessageTargets(params GameObject[] targets)
        {
            PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>(targets);
        }

        /// <summary>
        /// Builds a new set from the old one plus the given objects, so an object already present
        /// is not added twice.
        /// </summary>
        public static void AddPhotonMessageTargets(params GameObject[] targets)
        {
            var oldSet = PhotonNetwork.SendMonoMessageTargets;
            PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>(oldSet.Union(targets).Distinct());
        }

        /// <summary>
        /// Builds a new set without the given objects; objects that were not in the set are
        /// ignored.
        /// </summary>
        public static void RemovePhotonMessageTargets(params GameObject[] targets)
        {
            var oldSet = PhotonNetwork.SendMonoMessageTargets;
            PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>(oldSet.Except(targets));

        }
    }
}
