/*
 * Item view that shows how many notices a game notice holds. OnUpdateItem gets the notice from the
 * GameNotices module. If the notice updates by time, a coroutine checks the count once a second
 * and asks for a refresh only when the number has changed, so time-driven notices show without any
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewGameNoticeInfo : GUIDBItemView
    {
        public GameNoticeInfo noticeInfo
        {
            get { return GetItem<GameNoticeInfo>(); }
        }

        private GameNotice _notice;

        public int noticesCount
        {
            get { return _notice.GetNoticesCount(); }
        }

        public bool hasNotices
        {
            get { return _notice.HasNotices(); }
        }

        protected override void OnUpdateItem()
        {
            _notice = AppModules.GetInstance<GameNotices>().GetGameNotice(noticeInfo);

            // Stopping first means the polling loop of an earlier item does not keep running
            // beside the new one when the item changes.
            this.StopCoroutine(C_Update);
            if (_notice.updateByTime)
                this.RestartCoroutine(C_Update);
        }

        private IEnumerator C_Update()
        {
            // The starting count is the baseline, so a refresh fires only on a real change; for
            // example, counts 3, 3, 4 give one refresh.
            var oldCount = noticesCount;
            // The loop ends once the view's item is cleared.
            while (item != null)
            {
                yield return new WaitForSeconds(1);
                var newCount = noticesCount;
                if (newCount != oldCount)
                {
                    oldCount = newCount;
                    OnBehaviourUpdated();
                }
            }
        }
    }
}
