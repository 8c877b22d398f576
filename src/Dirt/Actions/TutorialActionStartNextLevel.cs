/*
 * Starts the current tutorial level through matchmaking. When waitForStart is set, the action
 * keeps running until the start callback reports success, or reports failure while repeatOnFail is
 * off.
 */
using System.Collections;
using Vellatix.Dirt;
using Vellatix;

namespace Vellatix.Dirt.Actions
{
    public class TutorialActionStartNextLevel : AppActionCoroutine
    {
        public bool waitForStart;
        public bool repeatOnFail;

        private bool _wait;

        protected override IEnumerator C_Action()
        {
            StartNext();
            if (waitForStart)
            {
                while (_wait)
                {
                    yield return 0;
                }
            }
        }

        private void StartNext()
        {
            var sm = AppModules.GetInstance<ServerMatchmaking>();
            var tutNext = AppModules.GetInstance<Tutorial>();
            var level = tutNext.currentTutorialLevel;
            if (level == null)
            {
                // With no level left there is nothing to wait for, so the action ends at once.
                _wait = false;
                return;
            }
            // _wait is set before StartRide so that a callback arriving during the call can still
            // clear it.
            _wait = true;
            sm.StartRide(level, OnStart);
        }

        private void OnStart(bool started)
        {
            if (started)
            {
                _wait = false;
            }
            else
            {
                // A retry sets _wait true again, so a waiting action continues through repeated
                // failures until a start succeeds or no level is left.
                if (repeatOnFail)
                {
                    this.Log("Start again");
                    StartNext();
                }
                else
                {
                    _wait = false;
                }
            }
        }
    }
}
