// Stand-in for the program's hidden strings: it decodes nothing and returns a placeholder that
// names the id, never the hidden text.
namespace Decoder.Base
{
	public static class StringDecoder
	{
		public static string DecodeString (int id)
		{
			return "[hidden string " + id + "]";
		}
	}
}
