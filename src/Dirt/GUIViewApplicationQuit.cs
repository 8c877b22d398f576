/*
 * Lets a UI action quit the application.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewApplicationQuit : GUIView 
	{
		public void Quit()
		{
			Application.Quit();
		}
		
    }
}
