/*
 * Supplies the helper text by passing info and textKey to DBText.GetText.
 */
namespace Vellatix.Dirt.Actions
{
    public class AppActionShowHelper : AppActionShowHelperBase
    {
        public override string text { get { return DBText.GetText( info, textKey ); } }
    }
}
