/*
 * A server message: its action name selects the message entry, and data carries the payload.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt {
public class GameServerMessage
{
    public string action;

    public IDictionary<string, object> data; 
}

}
