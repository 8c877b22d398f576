/*
 * Lists the enabled languages from the database, collected once on first show and cached.
 */
using System.Linq;

namespace Vellatix.Dirt {
	public class GUIViewLocalizationSettings : GUIView {
		LanguageInfo[] _languages;

		public LanguageInfo[] languages {
			get { return _languages; }
		}

		protected override void OnShow() {
			// The query runs only once; later changes to language flags are not picked up.
			if (_languages == null) {
				_languages = DB.GetItems<LanguageInfo>().Where(l => l.enabled).ToArray();
			}
		}
	}
}
