using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Decoder.Base
{
	/// <summary>
	/// The directory of users' machines, read from users.txt in the program's folder: one machine a
	/// line, with its group, machine name and address separated by tabs.
	/// </summary>
	public static class MacDirectory
	{
		/// <summary>
		/// The groups in file order, each once.
		/// </summary>
		public static string[] GetGroups ()
		{
			return ReadLines ().Select (fields => fields[0]).Distinct ().ToArray ();
		}

		/// <summary>
		/// The group's entries in file order.
		/// </summary>
		public static MacEntry[] GetEntries (string group)
		{
			return ReadLines ().Where (fields => fields[0] == group).Select (fields => new MacEntry (fields[1], fields[2])).ToArray ();
		}

		private static IEnumerable<string[]> ReadLines ()
		{
			var path = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "users.txt");
			if (!File.Exists (path))
			{
				return new string[0][];
			}
			return File.ReadAllLines (path).Select (line => line.Split ('\t')).Where (fields => fields.Length >= 3);
		}
	}
}
