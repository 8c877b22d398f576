/*
 * Extension methods that find an IGameNoticeable's notice through the GameNotices module and
 * answer notice queries. They return null, false or zero when the target has no notice info or the
 * module is absent.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public static class GameNoticeableUtils
{
    public static GameNotice GetNotice(this IGameNoticeable target)
    {
        if (target.noticeInfo == null)
        {
            return null;
        }
        // A missing module is logged as a warning rather than thrown, so callers just see no
        // notice.
        var module = AppModules.GetInstance<GameNotices>();
        if (module == null)
        {
            Debug.LogWarning("No notices manager");
            return null;
        }
        return module.GetGameNotice(target.noticeInfo);
    }

    public static bool HasNotices(this IGameNoticeable target)
    {
        var gn = target.GetNotice();
        return gn != null && gn.HasNotices();
    }

    public static int GetNoticesCount(this IGameNoticeable target)
    {
        var gn = target.GetNotice();
        return gn != null ? gn.GetNoticesCount() : 0;
    }
}

}
