/*
 * Database entry whose messageName keys GameServer's lookup of incoming message actions.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class GameServerMessageInfo : DBItem
{
    public System.String messageName;
}

}
