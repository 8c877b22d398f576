/*
 * Records acceptance of the terms of use by setting the app's termsOfUseInfo flag to true; this
 * view never sets it back.
 */
using Vellatix;

namespace Vellatix.Dirt {
public class GUIViewTermsOfUse : GUIView
{
	public void AcceptTerms() {
		App.instance.termsOfUseInfo.boolean = true;
	}
}
}
