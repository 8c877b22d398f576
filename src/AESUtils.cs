/*
 * Encrypts and decrypts strings with Rijndael and carries the ciphertext as Base64. The key and
 * the IV are both derived from the same password string by GenerateKey and GenerateIV, so encoding
 * and decoding with one password rebuild identical parameters. TryEncode turns text into encrypted
 * bytes and then into Base64, and TryDecode reverses those steps. Only CryptographicException is
 * caught and logged. Argument exceptions from empty text or an empty password, and format errors
 * from malformed Base64, reach the caller.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using CryptoStream = System.Security.Cryptography.CryptoStream;
using CryptographicException = System.Security.Cryptography.CryptographicException;

namespace Vellatix
{
	public static class AESUtils
	{
		/// <summary>
		/// Sixteen bytes is a 128-bit key, and GenerateKey always produces exactly this length.
		/// </summary>
		private const int MinKeyBitSizeSize = 16;
		private const int IVSize = 16;

		public static bool TryEncode(string text, string key, out string result)
		{
			try
			{
				using (var rijndael = new RijndaelManaged())
				{
					// This outer Rijndael instance only holds the derived key and IV;
					// EncryptStringToBytes builds its own instance from them.
					rijndael.Key = GenerateKey(key);
					rijndael.IV = GenerateIV(key);

					var encrypted = EncryptStringToBytes(text, rijndael.Key, rijndael.IV);
					result = ToBase64(encrypted);
				}

				return true;
			}
			catch (CryptographicException exception)
			{
				Debug.LogException(exception);
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Extension form of TryEncode that discards the success flag, so a failure shows up only
		/// as a null return.
		/// </summary>
		public static string Encode(this string text, string key)
		{
			string result;
			TryEncode(text, key, out result);
			return result;
		}

		public static bool TryDecode(string text, string key, out string result)
		{
			try
			{
				using (var rijndael = new RijndaelManaged())
				{
					rijndael.Key = GenerateKey(key);
					rijndael.IV = GenerateIV(key);

					var bytes = FromBase64(text);
					result = DecryptStringFromBytes(bytes, rijndael.Key, rijndael.IV);
				}

				return true;
			}
			catch (CryptographicException exception)
			{
				Debug.LogException(exception);
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Like Encode, this returns null when TryDecode fails.
		/// </summary>
		public static string Decode(this string text, string key)
		{
			string result;
			TryDecode(text, key, out result);
			return result;
		}

		private static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
		{
			if (plainText == null || plainText.Length <= 0)
			{
				throw new ArgumentNullException("plainText");
			}

			if (key == null || key.Length <= 0)
			{
				throw new ArgumentNullException("key");
			}

			if (iv == null || iv.Length <= 0)
			{
				throw new ArgumentNullException("iv");
			}

			byte[] encrypted;
			using (var rijndael = new RijndaelManaged())
			{
				rijndael.Key = key;
				rijndael.IV = iv;

				var encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);

				using (var memoryStream = new MemoryStream())
				{
					using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
					{
						using (var streamWriter = new StreamWriter(cryptoStream))
						{
							// Disposing the writer flushes it and closes the CryptoStream, which
							// writes the final padded block. That is why ToArray is read only
							// after both using blocks end.
							streamWriter.Write(plainText);
						}
					}

					encrypted = memoryStream.ToArray();
				}
			}

			return encrypted;
		}

		private static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
		{
			if (cipherText == null || cipherText.Length <= 0)
			{
				throw new ArgumentNullException("cipherText");
			}

			if (key == null || key.Length <= 0)
			{
				throw new ArgumentNullException("key");
			}

			if (iv == null || iv.Length <= 0)
			{
				throw new ArgumentNullException("iv");
			}

			string plaintext = null;
			using (var rijndael = new RijndaelManaged())
			{
				rijndael.Key = key;
				rijndael.IV = iv;

				var decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

				using (var memoryStream = new MemoryStream(cipherText))
				{
					using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
					{
						using (var streamReader = new StreamReader(cryptoStream))
						{
							// The reader decodes with its default UTF-8 encoding, which matches
							// the writer's default used when encrypting, so the text round-trips.
							plaintext = streamReader.ReadToEnd();
						}
					}
				}
			}

			return plaintext;
		}

		/// <summary>
		/// Folds the password's raw bytes into 16 bytes. Shorter input is repeated: "ab" gives 4
		/// bytes, copied four times. Longer input wraps and adds: with 20 bytes, bytes 16 to 19 are
		/// added modulo 256 onto key[0] to key[3].
		/// </summary>
		private static byte[] GenerateKey(string textKey)
		{
			if (textKey == null || textKey.Length <= 0)
			{
				throw new ArgumentNullException("textKey");
			}

			var textBytes = GetBytes(textKey);
			var key = new byte[MinKeyBitSizeSize];

			if (textBytes.Length < key.Length)
			{
				for (var i = 0; i < key.Length; i++)
				{
					key[i] = textBytes[i % textBytes.Length];
				}
			}
			else
			{
				for (var i = 0; i < textBytes.Length; i++)
				{
					var ki = i % key.Length;
					key[ki] = (byte) (key[ki] + textBytes[i]);
				}
			}

			return key;
		}

		/// <summary>
		/// Uses the same folding and the same length as GenerateKey, so for any password the IV
		/// equals the key.
		/// </summary>
		private static byte[] GenerateIV(string textKey)
		{
			if (textKey == null || textKey.Length <= 0)
			{
				throw new ArgumentNullException("textKey");
			}

			var textBytes = GetBytes(textKey);
			var key = new byte[IVSize];

			if (textBytes.Length < key.Length)
			{
				for (var i = 0; i < key.Length; i++)
				{
					key[i] = textBytes[i % textBytes.Length];
				}
			}
			else
			{
				for (var i = 0; i < textBytes.Length; i++)
				{
					var ki = i % key.Length;
					key[ki] = (byte) (key[ki] + textBytes[i]);
				}
			}

			return key;
		}

		private static string ToBase64(byte[] bytes)
		{
			return Convert.ToBase64String(bytes);
		}

		private static byte[] FromBase64(string str)
		{
			return Convert.FromBase64String(str);
		}

		/// <summary>
		/// Copies each char's two bytes as they lie in memory, so "ab" becomes 4 bytes and no text
		/// encoding is applied.
		/// </summary>
		private static byte[] GetBytes(string str)
		{
			var bytes = new byte[str.Length * sizeof (char)];
			Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
			return bytes;
		}

		private static string GetString(byte[] bytes)
		{
			var chars = new char[bytes.Length / sizeof (char)];
			Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
			return new string(chars);
		}
	}
}
