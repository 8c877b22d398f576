/*
 * Frame record with required context list and a stack flag.
 */
namespace Vellatix {
    [DBPrefab(typeof(GUIFrame))]
    public class GUIFrameInfo : GUIFormInfo {
        [NotNullField]
        public GUIContextInfo[] contexts;
        public bool stack = true;
    }
}
