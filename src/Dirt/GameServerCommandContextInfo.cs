/*
 * Database entry with server and handler strings, stored as a command's context.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class GameServerCommandContextInfo : DBItem
{
    public string server;

    public string handler;
}

}
