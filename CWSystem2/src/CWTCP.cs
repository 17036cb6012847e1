/*
 * Static helpers that split an "address:port" string at its colon and the address at its dots; the
 * IPAddress overloads pass the address's text form to the string versions.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace CWSystem2 
{
  /// <summary>
  /// Some static TCP-related utility functions.
  /// </summary>
	public class CWTCP
	{
		public CWTCP()
		{
		}
		public static string GetIP(string IPandPort)
		{
			string[] arrIP = IPandPort.Split(new char[] {':'});
			if (arrIP.Length < 2) return IPandPort;
			return arrIP[0];
		}

		public static string GetIP(IPAddress address)
		{
			return GetIP(address.ToString());
		}

		public static int GetPort(string IPandPort)
		{
			string[] arrIP = IPandPort.Split(new char[] {':'});
			// -1 marks text that has no port part.
			if (arrIP.Length < 2) return -1;
			return CWString.StrToInt(arrIP[1]);
		}

		public static int GetPort(IPAddress address)
		{
			return GetPort(address.ToString());
		}

		public static int[] GetIPBytes(string IPandPort)
		{
			int[] results = new int[4];
			for (int i=0; i<4; i++) results[i] = 0;
			string ip = GetIP(IPandPort);
			string[] ipparts = ip.Split(new char[] {'.'});
			// Anything other than exactly four dotted parts leaves the result as four zeros.
			if (ipparts.Length != 4) return results;
			for (int i=0; i<4; i++) results[i] = CWString.StrToInt(ipparts[i]);
			return results;
		}

		public static int[] GetIPBytes(IPAddress address)
		{
			return GetIPBytes(address.ToString());
		}

	}
}
