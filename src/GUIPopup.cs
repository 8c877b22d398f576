/*
 * Popup form type whose default close options are ShowOptions.Force.
 */
using Vellatix;

namespace Vellatix
{

    public class GUIPopup : GUIForm<GUIPopupInfo>
    {
        protected override ShowOptions GetDefaultCloseOptions()
        {
            return ShowOptions.Force;
        }
    }
}
