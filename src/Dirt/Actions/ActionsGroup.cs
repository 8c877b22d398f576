/*
 * Runs all child actions in parallel. Init gathers the AppAction components of the child
 * transforms, sorted by object name. C_Action starts every one before waiting on any.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
    public class ActionsGroup : AppActionCoroutine
    {
        private AppAction[] _actions;

        protected override void Init()
        {
            _actions = transform.GetChildren()
                .SelectNotNull(t => t.GetComponent<AppAction>())
                .ToArraySorted(a => a.name);
        }

        protected override IEnumerator C_Action()
        {
            foreach (AppAction action in _actions)
            {
                action.StartAction();
            }
            // The group ends only when the slowest child has stopped executing.
            foreach (AppAction action in _actions)
            {
                while (action.executing)
                    yield return 0;
            }
        }
    }
}
