/*
 * Takes the popup text from the first parameter; a missing or null argument gives an empty string.
 */
namespace Vellatix.Dirt
{
	public class GUIViewMessagePopup : GUIView
	{
		private string _text;

		public string text
		{
			get { return _text; }
		}

		public override void OnParams(object[] args)
		{
			_text = (string) args.ElementAtOrDefault(0) ?? string.Empty;
		}
	}
}
