/*
 * View actions that pass the rate-us prompt's asked and completed marks to the RateUs module.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIViewRateUs : GUIView
    {
        public RateUs rateUs
        {
            get { return AppModules.GetInstance<RateUs>(); }
        }

        public void MarkAsAked()
        {
            rateUs.MarkAsAked();
        }

        public void MarkAsCompleted()
        {
            rateUs.MarkAsCompleted();
        }
    }
}
