using java.lang;
using java.net;

namespace utils
{
	/// <summary>
	/// Hex and ASCII helpers used to build and read the controller frames, plus the outstation
	/// number check and the own-address test of the UDP discovery.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Two hex digits (either case) per byte: "7e0b" gives { 0x7e, 0x0b }.
		/// </summary>
		public static byte[] hexStringToByteArray(string s)
		{
			byte[] data = new byte[s.Length / 2];
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = (byte)Integer.parseInt(String.instancehelper_substring(s, i * 2, i * 2 + 2), 16);
			}
			return data;
		}

		public static string bytesToHex(byte[] bytes)
		{
			char[] hexChars = new char[bytes.Length * 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				hexChars[i * 2] = AbstractClient.HEX_ARRAY[bytes[i] >> 4];
				hexChars[i * 2 + 1] = AbstractClient.HEX_ARRAY[bytes[i] & 0x0F];
			}
			return new string(hexChars);
		}

		public static string byteToHex(byte b)
		{
			return bytesToHex(new byte[] { b });
		}

		/// <summary>
		/// Lower-case hex with at least two digits: 4 gives "04", 126 gives "7e".
		/// </summary>
		public static string integerToHexWithLeadingZero(int n)
		{
			string hex = n.ToString("x");
			return hex.Length == 1 ? "0" + hex : hex;
		}

		/// <summary>
		/// The decimal digits as ASCII hex: 12 gives "3132".
		/// </summary>
		public static string convertDecimalToASCIIToHex(int n)
		{
			return convertStringToASCIIToHex(String.valueOf(n));
		}

		/// <summary>
		/// Each character as two hex digits of its code: "I" gives "49".
		/// </summary>
		public static string convertStringToASCIIToHex(string s)
		{
			StringBuilder hex = new StringBuilder();
			foreach (char c in s)
			{
				hex.append(integerToHexWithLeadingZero(c));
			}
			return hex.toString();
		}

		/// <summary>
		/// Outstation addresses the LAN scans report: 1, and 4 to 125.
		/// </summary>
		public static bool validateOutstation(int outstation)
		{
			return outstation == 1 || (outstation >= 4 && outstation <= 125);
		}

		/// <summary>
		/// The local interface that has this address, or null when the address is not this host's.
		/// </summary>
		public static object getByInetAddress(InetAddress address)
		{
			return NetworkInterface.getByInetAddress(address);
		}
	}
}
