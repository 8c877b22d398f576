/*
 * Item view that counts notices for its item under a configured item notice. OnUpdateItem gets the
 * notice from GameNotices and checks it with ReflectionUtils.CanConvert against the item's runtime
 * type. If the check fails, the view drops the notice, logs a warning and reports its source as
 * disabled. When the notice updates by time, a coroutine compares counts once a second and asks
 * for a refresh only on a change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewTargetNotice : GUIItemView
    {
        [NotNullField]
        public ItemNoticeInfo noticeInfo;

        private ItemNotice _notice;

        /// <summary>
        /// Turns the view off while the notice is missing or was dropped for a type mismatch, so
        /// bindings do not read counts through a null notice.
        /// </summary>
        public override bool sourceEnabled
        {
            get { return base.sourceEnabled && _notice != null; }
        }

        public int noticesCount
        {
            get { return _notice.GetNoticesCount(item); }
        }

        public bool hasNotices
        {
            get { return _notice.HasNotices(item); }
        }

        protected override void OnUpdateItem()
        {
            // Stopped before anything else, so an early return on a mismatch leaves no earlier
            // polling loop running.
            this.StopCoroutine(C_Update);

            _notice = AppModules.GetInstance<GameNotices>().GetItemNotice(noticeInfo);

            var noticeItemType = _notice.GetItemType();
            // This reads the item's runtime type, so the item must not be null at this point.
            var itemType = item.GetType();

            if(!ReflectionUtils.CanConvert(_notice.GetItemType(), itemType))
            {
                _notice = null;
                Debug.LogWarningFormat(this, "Notice {0} cant be used with type {1}", noticeInfo.name, itemType.Name);
                return;
            }

            if (_notice.updateByTime)
                this.RestartCoroutine(C_Update);
        }

        private IEnumerator C_Update()
        {
            // The first count is the baseline, so the first refresh comes only after the count
            // changes.
            var oldCount = noticesCount;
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
