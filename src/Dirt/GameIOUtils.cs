/*
 * Writes and reads Unity vectors and rotations as their float components (network sync state).
 */
using System.IO;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Stores each vector as three floats and each rotation as four (x, y, z, w), four bytes
	/// apiece, with no type marker or length, so reads must follow the order of the writes exactly:
	/// a Vector3 then a Quaternion is 12 then 16 bytes.
	/// </summary>
	public static class GameIOUtils
	{
		public static void Write(BinaryWriter writer, Vector3 value)
		{
			writer.Write(value.x);
			writer.Write(value.y);
			writer.Write(value.z);
		}

		public static void Write(BinaryWriter writer, Quaternion value)
		{
			writer.Write(value.x);
			writer.Write(value.y);
			writer.Write(value.z);
			writer.Write(value.w);
		}

		public static Vector3 ReadVector3(BinaryReader reader)
		{
			var x = reader.ReadSingle();
			var y = reader.ReadSingle();
			var z = reader.ReadSingle();
			return new Vector3(x, y, z);
		}

		public static Quaternion ReadQuaternion(BinaryReader reader)
		{
			var x = reader.ReadSingle();
			var y = reader.ReadSingle();
			var z = reader.ReadSingle();
			var w = reader.ReadSingle();
			return new Quaternion(x, y, z, w);
		}
	}
}
