/*
 * A form bound to a typed info item, which Init loads through DBUtils. Closing is routed through
 * the GUIModule<TItem> singleton.
 */
namespace Vellatix {
    public class GUIForm<TItem> : GUIFormBase where TItem : GUIFormInfo {
        private TItem _info;

        public new TItem info {
            get {
                return _info;
            }
        }

        protected override void Init() {
            _info = DBUtils.GetDBItem<TItem>(this);
        }
        public override void CloseWithOptions(ShowOptions options) {
            var module = GUIModule<TItem>.instance;
            // A blocked module ignores close requests entirely.
            if(module.blocked) {
                return;
            }
            var force = options.IsFlag(ShowOptions.Force);
            var moduleState = module.GetState(info);
            // Hides a form that is Ready, or one still Showing only when the Force flag is set;
            // other module states are left alone.
            if((moduleState == GUIModuleState.Showing && force) || (moduleState == GUIModuleState.Ready)) {
                module.Hide(info, options);
            }
        }
    }
}
