/*
 * Progress view for connecting to the game server. It turns the GameServerConnectSteps step count
 * into a fraction and a whole percentage, and refreshes on every change event while enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
    public class GUIViewGameServerConnectSteps : GUIView
    {
        public int currentSteps
        {
            get { return GameServerConnectSteps.currentSteps; }
        }

        public int maxSteps
        {
            get { return 12; }
        }

        public float progress
        {
            // InverseLerp clamps to 0..1, so counts above the maximum read as full; for example, 5
            // of 12 gives about 0.417, shown as 41 percent.
            get { return Mathf.InverseLerp(0, maxSteps, currentSteps); }
        }

        public int progressPercent
        {
            get { return Mathf.FloorToInt(progress * 100f); }
        }

        private void OnEnable()
        {
            GameServerConnectSteps.changed += OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            GameServerConnectSteps.changed -= OnBehaviourUpdated;
        }
    }
}
