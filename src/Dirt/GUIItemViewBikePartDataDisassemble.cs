/*
 * Exposes the bound part's disassemble data, and whether there is any, reading it from the item on
 * every access.
 */
using UnityEngine;
using Vellatix.Collections;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartDataDisassemble : GUIItemView {
		
		public BikePartData partData { get { return this.GetItem<BikePartData>(); } }
		public BikePartDisassembleData disassembleData { get { return partData.disassembleData; } }
		public bool hasDisassembleData { get { return disassembleData != null; } }
	}
}
