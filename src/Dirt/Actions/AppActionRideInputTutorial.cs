/*
 * Picks the action to run next from the player's current ride input mode by matching it against
 * the configured mode and action pairs.
 */
namespace Vellatix.Dirt.Actions
{
    using System;

    public class AppActionRideInputTutorial : AppActionLinkExecuter
    {
        [Serializable]
        public class InputModeAction
        {
            [NotNullField]
            public RideInputModeInfo inputMode;

            [NotNullField]
            public AppAction action;
        }

        [NotNullField]
        [NotEmptyFiled]
        public InputModeAction[] modeActions;

        public override AppAction GetActionLink()
        {
            var rideInput = AppModules.GetInstance<AppRideInputSetting>();
            DBItem currentMode = rideInput.info.item;

            // The first pair whose mode equals the current mode wins, so a mode listed twice uses
            // its earlier entry. With no match, inputAction is null and SafeGet decides the
            // result.
            var inputAction = modeActions.FirstOrDefault( i => i.inputMode == currentMode );
            return inputAction.SafeGet( i => i.action );
        }
    }
}
