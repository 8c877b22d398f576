/*
 * Item notice that always counts zero but reports that it updates by time.
 */
using UnityEngine;

namespace Vellatix.Dirt.Notices {
public class GameCaseNotice : ItemNotice
{
    public override bool updateByTime { get { return true; } }

    public override int GetNoticesCount(object item)
    {
        return 0;
    }
}

}
