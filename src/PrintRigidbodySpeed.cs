/*
 * Draws the attached Rigidbody's velocity vector as large, bold, red text in a fixed screen
 * rectangle.
 */
using UnityEngine;

namespace Vellatix {
	public class PrintRigidbodySpeed: MonoBehaviour {
		
		#region Properties
		public Rect rect = new Rect(10, 10, 150, 100);
		#endregion
		
		#region Messages 
		void OnGUI() {
			// The component and style are fetched and built again on every OnGUI call, which can
			// run several times per frame.
			Rigidbody rb = GetComponent<Rigidbody>();
			GUIStyle style = new GUIStyle();
			style.fontSize = 44;
			style.fontStyle = FontStyle.Bold;
			style.normal.textColor = Color.red;
			GUI.Label(rect, rb.velocity.ToString(), style);
		}
		#endregion		
	}

}
