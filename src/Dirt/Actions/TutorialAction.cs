/*
 * Runs a wrapped action under a per-action tutorial usage limit. The entry from the Tutorial
 * module gates canStart, and each completed run increments the usage count and saves changed
 * entries locally unless dontSave is set.
 */
using System.Collections;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Actions
{
    public class TutorialAction : AppActionCoroutine
    {
        [NotNullField]
        public TutorialActionInfo actionInfo;
        [NotNullField]
        public AppAction targetAction;
        public bool dontSave;

        private TutorialActionEntry _actionEntry;

        /// <summary>
        /// Init must run before canStart is read, because hasInvocationsCount dereferences this
        /// cached entry.
        /// </summary>
        protected override void Init()
        {
            _actionEntry = AppModules.GetInstance<Tutorial>().GetActionEntry(actionInfo);
        }

        public bool hasInvocationsCount { get { return _actionEntry.canUse; } }

        public override bool canStart { get { return hasInvocationsCount && targetAction.canStart; } }

        protected override IEnumerator C_Action()
        {
            targetAction.StartAction();
            while (targetAction.executing)
            {
                yield return 0;
            }

            if (!dontSave)
            {
                // With the default maxUsageCount of 1, a count of 0 becomes 1 here and canUse
                // turns false.
                _actionEntry.currentUsageCount += 1;
                AppModules.GetInstance<Tutorial>().SyncTutorialActions();
            }
        }
    }
}
