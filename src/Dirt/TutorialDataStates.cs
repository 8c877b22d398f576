/*
 * Binding data source for tutorial conditions. It stays disabled until Start, and its properties
 * query the App and Tutorial modules on each read.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Binding;

namespace Vellatix.Dirt
{
    public class TutorialDataStates : DataSource
    {
        public bool started { get; private set; }
        public override bool sourceEnabled { get { return started; } }

        public bool isMainMenu { get { return AppModules.GetInstance<App>().isMainMenu; } }
        public bool termsOfUseAccepted { get { return AppModules.GetInstance<App>().termsOfUseInfo.boolean; } }
        public bool hasUncompletedTutorialLevels { get { return AppModules.GetInstance<Tutorial>().currentTutorialLevel != null; } }

        private void Start()
        {
            // started is set first so listeners notified by OnDataChanged see the source enabled.
            // UpdateData lets callers push later changes.
            started = true;
            OnDataChanged();
        }

        public void UpdateData()
        {
            OnDataChanged();
        }
    }
}
