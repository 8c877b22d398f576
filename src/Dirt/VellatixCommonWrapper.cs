/*
 * The game's bridge to its native helper plugin, here written over this machine: the user name
 * is the machine's user name, and the device id (UDID) and the named strings are files in
 * Application.persistentDataPath.
 */
using System;
using System.IO;
using UnityEngine;

namespace Vellatix.Dirt
{
	public static class VellatixCommonWrapper
	{
		const string UDIDFileName = ".udid";

		public static string GetUserName()
		{
			return Environment.UserName;
		}

		public static string GetUserUDID()
		{
			return GetStringFromPersistentDataPath(UDIDFileName);
		}

		public static void SetUserUDID(string udid)
		{
			SetStringToPersistentDataPath(UDIDFileName, udid);
		}

		/// <summary>
		/// Null when nothing was stored under the key.
		/// </summary>
		public static string GetStringFromPersistentDataPath(string key)
		{
			var path = GetPath(key);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public static void SetStringToPersistentDataPath(string key, string value)
		{
			var path = GetPath(key);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, value ?? string.Empty);
		}

		static string GetPath(string key)
		{
			return Path.Combine(Application.persistentDataPath, key);
		}
	}
}
