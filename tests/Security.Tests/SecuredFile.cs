using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Security.Tests
{
	/// <summary>
	/// Reads back a protected file by its documented layout.
	/// </summary>
	internal sealed class SecuredFile
	{
		public string FileName;
		public bool HasFolderStructure;
		public long ExpireTicks;
		public byte[] Data;

		public static SecuredFile Read (string path, string password)
		{
			// Layout: a 16-byte salt, a 16-byte IV, then the AES ciphertext.
			var bytes = File.ReadAllBytes (path);
			// PBKDF2 with 10000 iterations over the UTF-8 password and the salt.
			using (var keyBytes = new Rfc2898DeriveBytes (Encoding.UTF8.GetBytes (password), bytes.Take (16).ToArray (), 10000))
			using (var aes = Aes.Create ())
			{
				// A 32-byte key selects AES-256.
				aes.Key = keyBytes.GetBytes (32);
				aes.IV = bytes.Skip (16).Take (16).ToArray ();
				// Decryption starts at offset 32. Strings are length-prefixed UTF-8 as
				// BinaryReader writes them.
				using (var reader = new BinaryReader (new CryptoStream (new MemoryStream (bytes, 32, bytes.Length - 32), aes.CreateDecryptor (), CryptoStreamMode.Read), Encoding.UTF8))
				{
					var file = new SecuredFile ();
					file.FileName = reader.ReadString ();
					file.HasFolderStructure = reader.ReadBoolean ();
					file.ExpireTicks = reader.ReadInt64 ();
					// These fields are read only to advance the stream to Data.
					reader.ReadBoolean ();
					reader.ReadString ();
					reader.ReadBoolean ();
					// A count, then that many strings.
					var macs = reader.ReadInt32 ();
					for (var i = 0; i < macs; i++)
					{
						reader.ReadString ();
					}
					// An Int32 length, then that many bytes.
					file.Data = reader.ReadBytes (reader.ReadInt32 ());
					return file;
				}
			}
		}
	}
}
