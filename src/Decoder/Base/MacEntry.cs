namespace Decoder.Base
{
	/// <summary>
	/// One user's machine in the MacDirectory.
	/// </summary>
	public class MacEntry
	{
		private readonly string _machineName;
		private readonly string _address;

		public MacEntry (string machineName, string address)
		{
			_machineName = machineName;
			_address = address;
		}

		/// <summary>
		/// The machine's name.
		/// </summary>
		public string GetMachineName ()
		{
			return _machineName;
		}

		/// <summary>
		/// The machine's network address.
		/// </summary>
		public string GetAddress ()
		{
			return _address;
		}
	}
}
