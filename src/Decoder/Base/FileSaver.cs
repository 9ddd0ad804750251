using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Decoder.Base
{
	/// <summary>
	/// Writes protected files: a 16-byte salt, a 16-byte IV, then the AES-256-CBC ciphertext of the
	/// file's settings and data, keyed by PBKDF2 over the password.
	/// </summary>
	public static class FileSaver
	{
		private const int SaltLength = 16;
		private const int KeyIterations = 10000;

		/// <summary>
		/// Reads the file or folder at path into the wrapper, then saves it as Save does.
		/// </summary>
		public static void ReadAndSave (string path, FileWrapper file)
		{
			file.Data = file.HasFolderStructure ? ZipFolder (path) : File.ReadAllBytes (path);
			Save (path, file);
		}

		/// <summary>
		/// Writes the wrapper to path + ".secured", replacing a file that is there.
		/// </summary>
		public static void Save (string path, FileWrapper file)
		{
			if (file.SecurePassword == null || file.SecurePassword.Length == 0)
			{
				throw new DecodingException ("In order to create a protected file, please enter the password for this file.");
			}
			var salt = new byte[SaltLength];
			var iv = new byte[SaltLength];
			using (var random = RandomNumberGenerator.Create ())
			{
				random.GetBytes (salt);
				random.GetBytes (iv);
			}
			using (var keyBytes = new Rfc2898DeriveBytes (Encoding.UTF8.GetBytes (SecureStringText.Read (file.SecurePassword)), salt, KeyIterations))
			using (var aes = Aes.Create ())
			using (var output = new FileStream (path + ".secured", FileMode.Create))
			{
				aes.Key = keyBytes.GetBytes (32);
				aes.IV = iv;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				output.Write (salt, 0, salt.Length);
				output.Write (iv, 0, iv.Length);
				using (var crypto = new CryptoStream (output, aes.CreateEncryptor (), CryptoStreamMode.Write))
				using (var writer = new BinaryWriter (crypto, Encoding.UTF8))
				{
					writer.Write (file.FileName);
					writer.Write (file.HasFolderStructure);
					writer.Write (file.ExpireFile.HasValue ? file.ExpireFile.Value.Ticks : 0L);
					writer.Write (file.UseInternetTimeOnly);
					writer.Write (file.ThumbprintID ?? string.Empty);
					writer.Write (file.AnonymousThumbprint);
					writer.Write (file.ShowToMacs.Length);
					foreach (var mac in file.ShowToMacs)
					{
						writer.Write (mac);
					}
					writer.Write (file.Data.Length);
					writer.Write (file.Data);
				}
			}
		}

		/// <summary>
		/// The folder's files, with their paths below it, as a zip archive.
		/// </summary>
		private static byte[] ZipFolder (string path)
		{
			var folder = PathHelper.GetFullPath (path) + Path.DirectorySeparatorChar;
			using (var memory = new MemoryStream ())
			{
				using (var archive = new ZipArchive (memory, ZipArchiveMode.Create))
				{
					foreach (var name in Directory.GetFiles (folder, "*", SearchOption.AllDirectories))
					{
						archive.CreateEntryFromFile (name, name.Substring (folder.Length).Replace (Path.DirectorySeparatorChar, '/'));
					}
				}
				return memory.ToArray ();
			}
		}
	}
}
