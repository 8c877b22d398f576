/*
 * Base component for a notice source: subclasses supply the count, and HasNotices by default
 * checks that the count is above zero.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public abstract class GameNotice : MonoBehaviour
{
    public virtual bool updateByTime { get { return false; } }

    public abstract int GetNoticesCount();

    public virtual bool HasNotices()
    {
        return GetNoticesCount() > 0;
    }

    public virtual void Init(GameNotices gameNotices)
    {
    }
}

}
