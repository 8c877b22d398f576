/*
 * Snapshot of a rigidbody's motion tagged with an id and a time, filled from a Rigidbody or
 * another state and serialized two ways: as a BinaryWriter stream or as a Photon Hashtable. Each
 * Read mirrors its Write, so field order in the binary pair and key names in the table pair must
 * change together.
 */
using System.IO;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RidePlayerSyncState
	{
		public void FromRigidbody(Rigidbody body)
		{
			this.position = body.position;
			this.rotation = body.rotation;
			this.angularVelocity = body.angularVelocity;
			this.velocity = body.velocity;
		}

		public void Write(BinaryWriter writer)
		{
			// The order is id, time, position, rotation, velocity, angularVelocity, and
			// Read(BinaryReader) consumes exactly this order.
			writer.Write(this.id);
			writer.Write(this.time);
			GameIOUtils.Write(writer, this.position);
			GameIOUtils.Write(writer, this.rotation);
			GameIOUtils.Write(writer, this.velocity);
			GameIOUtils.Write(writer, this.angularVelocity);
		}

		public void Write(Hashtable table)
		{
			// Hashtable.Add throws if a key already exists, so the table must not already hold
			// these entries; the time goes under tstamp.
			table.Add("id", this.id);
			table.Add("tstamp", this.time);
			table.Add("position", this.position);
			table.Add("rotation", this.rotation);
			table.Add("velocity", this.velocity);
			table.Add("angularVelocity", this.angularVelocity);
		}

		public void Read(BinaryReader reader)
		{
			this.id = reader.ReadInt32();
			this.time = reader.ReadDouble();
			this.position = GameIOUtils.ReadVector3(reader);
			this.rotation = GameIOUtils.ReadQuaternion(reader);
			this.velocity = GameIOUtils.ReadVector3(reader);
			this.angularVelocity = GameIOUtils.ReadVector3(reader);
		}

		public void Read(Hashtable table)
		{
			// Unboxing casts throw if a value is missing or stored as another type, such as a
			// float time.
			this.id = (int)table["id"];
			this.time = (double)table["tstamp"];
			this.position = (Vector3)table["position"];
			this.rotation = (Quaternion)table["rotation"];
			this.velocity = (Vector3)table["velocity"];
			this.angularVelocity = (Vector3)table["angularVelocity"];
		}

		public void Copy(RidePlayerSyncState other)
		{
			this.id = other.id;
			this.time = other.time;
			this.position = other.position;
			this.rotation = other.rotation;
			this.angularVelocity = other.angularVelocity;
			this.velocity = other.velocity;
		}

		public const int StateSize = 64;

		public int id;

		public double time;

		public Vector3 position;

		public Quaternion rotation;

		public Vector3 velocity;

		public Vector3 angularVelocity;
	}
}
