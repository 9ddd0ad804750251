using System;
using System.Collections.Generic;
using System.Security;

namespace Decoder.Base
{
	/// <summary>
	/// One protected file's settings and the bytes to protect.
	/// </summary>
	public class FileWrapper
	{
		private readonly List<string> _macs = new List<string> ();

		public string FileName { get; set; }

		public SecureString SecurePassword { get; set; }

		public bool UseInternetTimeOnly { get; set; }

		/// <summary>
		/// The expiry date, or null when the file never expires.
		/// </summary>
		public DateTime? ExpireFile { get; set; }

		public bool AnonymousThumbprint { get; set; }

		public string ThumbprintID { get; set; }

		public bool HasFolderStructure { get; set; }

		/// <summary>
		/// The file's data, or the folder's contents as a zip archive.
		/// </summary>
		public byte[] Data { get; set; }

		/// <summary>
		/// The addresses of the machines that may view the file.
		/// </summary>
		public string[] ShowToMacs
		{
			get { return _macs.ToArray (); }
		}

		public void AddMac (string mac)
		{
			if (!_macs.Contains (mac))
			{
				_macs.Add (mac);
			}
		}

		public void RemoveMac (string mac)
		{
			_macs.Remove (mac);
		}

		public bool ContainsMac (string mac)
		{
			return _macs.Contains (mac);
		}
	}
}
