using System.Linq;
using System.Net.NetworkInformation;

namespace Decoder.Base
{
	public static class MachineInfo
	{
		/// <summary>
		/// This machine's network (MAC) address as hex, from the first interface that is up and not
		/// loopback; string.Empty where there is none.
		/// </summary>
		public static string GetMacAddress ()
		{
			var network = NetworkInterface.GetAllNetworkInterfaces ().FirstOrDefault (item => item.OperationalStatus == OperationalStatus.Up
				&& item.NetworkInterfaceType != NetworkInterfaceType.Loopback);
			return network == null ? string.Empty : network.GetPhysicalAddress ().ToString ();
		}
	}
}
