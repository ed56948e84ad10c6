// Stand-in for the game's HTTP server (game-server.example:15890, not reachable here), bound to
// 127.0.0.1 only: answers the version check from a table file and checks and stores play records.
//   GameServer [--port N] [--versions FILE] [--data DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public static class Program
	{
		private static Dictionary<string, string> m_dicVersions;
		private static string m_szRecordsPath;
		private static readonly object m_kLock = new object();

		public static int Main(string[] arArgs)
		{
			int iPort = 15890;
			string szVersions = Path.Combine(AppContext.BaseDirectory, "versions.txt");
			string szData = Path.Combine(Path.GetTempPath(), "GameServer");
			for(int i = 0; i < arArgs.Length; i++)
			{
				if(arArgs[i] == "--port" && i + 1 < arArgs.Length && int.TryParse(arArgs[i + 1], out iPort))
				{
					i++;
				}
				else if(arArgs[i] == "--versions" && i + 1 < arArgs.Length)
				{
					szVersions = arArgs[++i];
				}
				else if(arArgs[i] == "--data" && i + 1 < arArgs.Length)
				{
					szData = arArgs[++i];
				}
				else
				{
					Console.Error.WriteLine("usage: GameServer [--port N] [--versions FILE] [--data DIR]");
					return 2;
				}
			}

			m_dicVersions = ReadVersions(szVersions);
			Directory.CreateDirectory(szData);
			m_szRecordsPath = Path.Combine(Path.GetFullPath(szData), "records.txt");

			TcpListener kListener = new TcpListener(IPAddress.Loopback, iPort);
			kListener.Start();
			Console.WriteLine("GameServer on http://127.0.0.1:" + iPort + "/ versions " + Path.GetFullPath(szVersions) + ", records " + m_szRecordsPath);
			while(true)
			{
				TcpClient kClient = kListener.AcceptTcpClient();
				Task.Run(() => Serve(kClient));
			}
		}

		/// <summary>
		/// Lines "gameid&lt;TAB&gt;version"; blank lines and lines starting with '#' are skipped.
		/// </summary>
		private static Dictionary<string, string> ReadVersions(string szPath)
		{
			Dictionary<string, string> dicVersions = new Dictionary<string, string>();
			foreach(string szLine in File.ReadAllLines(szPath))
			{
				if(szLine.Trim().Length == 0 || szLine.StartsWith("#"))
				{
					continue;
				}
				string[] arParts = szLine.Split('\t');
				dicVersions[arParts[0].Trim()] = arParts.Length > 1 ? arParts[1].Trim() : "-1";
			}
			return dicVersions;
		}

		#region HTTP
		private static void Serve(TcpClient kClient)
		{
			using(kClient)
			using(BufferedStream kStream = new BufferedStream(kClient.GetStream()))
			{
				string[] arLines = ReadHead(kStream);
				string[] arRequest = arLines.Length > 0 ? arLines[0].Split(' ') : new string[0];
				if(arRequest.Length < 2)
				{
					return;
				}
				int iLength = 0;
				for(int i = 1; i < arLines.Length; i++)
				{
					int iColon = arLines[i].IndexOf(':');
					if(iColon > 0 && arLines[i].Substring(0, iColon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					{
						int.TryParse(arLines[i].Substring(iColon + 1).Trim(), out iLength);
					}
				}
				byte[] arBody = new byte[iLength];
				int iRead = 0;
				while(iRead < iLength)
				{
					int iCount = kStream.Read(arBody, iRead, iLength - iRead);
					if(iCount == 0)
					{
						break;
					}
					iRead += iCount;
				}

				string szTarget = arRequest[1];
				int iQuery = szTarget.IndexOf('?');
				string szPath = iQuery < 0 ? szTarget : szTarget.Substring(0, iQuery);
				string szQuery = iQuery < 0 ? string.Empty : szTarget.Substring(iQuery + 1);

				int iStatus = 200;
				string szAnswer;
				if(szPath.Equals("/letsgobikingv2/check_version.aspx", StringComparison.OrdinalIgnoreCase))
				{
					szAnswer = CheckVersion(ParseForm(szQuery));
				}
				else if(szPath.Equals("/do_record.aspx", StringComparison.OrdinalIgnoreCase))
				{
					szAnswer = DoRecord(ParseForm(Encoding.ASCII.GetString(arBody, 0, iRead)));
				}
				else
				{
					iStatus = 404;
					szAnswer = "404 Not Found";
				}

				byte[] arAnswer = Encoding.UTF8.GetBytes(szAnswer);
				string szHead = "HTTP/1.1 " + iStatus + (iStatus == 200 ? " OK" : " Not Found") + "\r\n"
					+ "Content-Type: text/plain; charset=utf-8\r\n"
					+ "Content-Length: " + arAnswer.Length + "\r\n"
					+ "Connection: close\r\n\r\n";
				byte[] arHead = Encoding.ASCII.GetBytes(szHead);
				kStream.Write(arHead, 0, arHead.Length);
				kStream.Write(arAnswer, 0, arAnswer.Length);
				kStream.Flush();
				Console.WriteLine(arRequest[0] + " " + szTarget + " -> " + iStatus + " " + szAnswer);
			}
		}

		/// <summary>
		/// The request line and header lines, up to the empty line.
		/// </summary>
		private static string[] ReadHead(Stream kStream)
		{
			List<byte> listBytes = new List<byte>();
			int iByte;
			while((iByte = kStream.ReadByte()) >= 0)
			{
				listBytes.Add((byte)iByte);
				int n = listBytes.Count;
				if(n >= 4 && listBytes[n - 4] == '\r' && listBytes[n - 3] == '\n' && listBytes[n - 2] == '\r' && listBytes[n - 1] == '\n')
				{
					break;
				}
			}
			return Encoding.ASCII.GetString(listBytes.ToArray()).Split(new string[]{ "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// "a=1&amp;b=x+y" (a query or a url-encoded form) into its fields; a part without '=' is a
		/// field with an empty value.
		/// </summary>
		private static Dictionary<string, string> ParseForm(string szText)
		{
			Dictionary<string, string> dicFields = new Dictionary<string, string>();
			foreach(string szPart in szText.Split('&'))
			{
				if(szPart.Length == 0)
				{
					continue;
				}
				int iEqual = szPart.IndexOf('=');
				string szKey = iEqual < 0 ? szPart : szPart.Substring(0, iEqual);
				string szValue = iEqual < 0 ? string.Empty : szPart.Substring(iEqual + 1);
				dicFields[WebUtility.UrlDecode(szKey)] = WebUtility.UrlDecode(szValue);
			}
			return dicFields;
		}
		#endregion

		#region Pages
		/// <summary>
		/// The version held for gameid; -1 (which the client takes as "no update") when unknown.
		/// </summary>
		private static string CheckVersion(Dictionary<string, string> dicQuery)
		{
			string szGameID;
			string szVersion;
			if(dicQuery.TryGetValue("gameid", out szGameID) && m_dicVersions.TryGetValue(szGameID, out szVersion))
			{
				return szVersion;
			}
			return "-1";
		}

		/// <summary>
		/// Rebuilds sk as the client does: its letter, then the MD5 (upper-case hex) of mac followed
		/// by gid + mid + num + uitime + uikcal + the letter's code. A match is stored.
		/// </summary>
		private static string DoRecord(Dictionary<string, string> dicForm)
		{
			string szSk;
			string szMac;
			int iGid, iMid, iNum, iTime, iKcal;
			if(!dicForm.TryGetValue("sk", out szSk) || szSk.Length < 2
				|| !dicForm.TryGetValue("mac", out szMac)
				|| !IntField(dicForm, "gid", out iGid) || !IntField(dicForm, "mid", out iMid)
				|| !IntField(dicForm, "num", out iNum) || !IntField(dicForm, "uitime", out iTime)
				|| !IntField(dicForm, "uikcal", out iKcal))
			{
				return "refused: missing field";
			}
			char cLetter = szSk[0];
			int iWeighted = iGid + iMid + iNum + iTime + iKcal + cLetter;
			string szExpected = cLetter + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(szMac + iWeighted.ToString())));
			if(cLetter < 'a' || cLetter > 'z' || szSk != szExpected)
			{
				return "refused: wrong sk";
			}
			string szLine = DateTime.UtcNow.ToString("s") + "\t" + szMac + "\t" + iGid + "\t" + iMid + "\t" + iNum + "\t" + iTime + "\t" + iKcal;
			lock(m_kLock)
			{
				File.AppendAllText(m_szRecordsPath, szLine + "\n");
			}
			return "accepted";
		}

		private static bool IntField(Dictionary<string, string> dicForm, string szName, out int iValue)
		{
			string szValue;
			iValue = 0;
			return dicForm.TryGetValue(szName, out szValue) && int.TryParse(szValue, out iValue);
		}
		#endregion
	}
}
