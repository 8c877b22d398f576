/*
 * Item view that, on each item update, finds the first HangarItemPoint in the hangar menu whose
 * item matches this view's item, or null if none does.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewHangarItemPoint : GUIItemView
    {
        private HangarItemPoint _point;

        public HangarItemPoint hangarPoint
        {
            get { return _point; }
        }

        protected override void OnUpdateItem()
        {
            _point = HangarMenu.instance.points.SelectOfType<HangarItemPoint>().FirstOrDefault(p => p.item == item);
        }
    }
}
