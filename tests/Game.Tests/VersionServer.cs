// Test helper: points the version check at a free loopback port, with the game server's stand-in
// (stubs/GameServer, as a process) holding the given version there, or nothing listening. Stops
// the process and restores the address on Dispose. WWW_HOST is left as it is.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class VersionServer : IDisposable
{
	private readonly string m_szOldUrl = VersionChecker.VERSION_CHECK_URL;
	private readonly string m_szDir;
	private readonly Process m_process;

	/// <summary>szVersion null: nothing listens on the port (the server is stopped).</summary>
	public VersionServer(string szVersion)
	{
		int iPort = FreePort();
		VersionChecker.VERSION_CHECK_URL = "http://game-server.example:" + iPort + "/letsgobikingv2/check_version.aspx?gameid=";
		if (szVersion == null)
		{
			return;
		}
		m_szDir = Path.Combine(Path.GetTempPath(), "game-tests", "server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_szDir);
		string szVersions = Path.Combine(m_szDir, "versions.txt");
		File.WriteAllText(szVersions, GameBundleVersion.BundleID + "\t" + szVersion + "\n");

		ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
		foreach (string szArg in new string[] { Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), "--port", iPort.ToString(), "--versions", szVersions, "--data", m_szDir })
		{
			info.ArgumentList.Add(szArg);
		}
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.UseShellExecute = false;
		m_process = Process.Start(info);
		ManualResetEventSlim ready = new ManualResetEventSlim(false);
		m_process.OutputDataReceived += (sender, e) =>
		{
			if (e.Data != null && e.Data.StartsWith("GameServer on"))
			{
				ready.Set();
			}
		};
		m_process.BeginOutputReadLine();
		m_process.BeginErrorReadLine();
		if (!ready.Wait(TimeSpan.FromSeconds(20)))
		{
			Dispose();
			throw new InvalidOperationException("the game server did not start on port " + iPort);
		}
	}

	/// <summary>A loopback port that nothing listens on now.</summary>
	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return iPort;
	}

	public void Dispose()
	{
		VersionChecker.VERSION_CHECK_URL = m_szOldUrl;
		if (m_process != null)
		{
			if (!m_process.HasExited)
			{
				m_process.Kill(true);
				m_process.WaitForExit(5000);
			}
			m_process.Dispose();
		}
		if (m_szDir != null)
		{
			Directory.Delete(m_szDir, true);
		}
	}
}
