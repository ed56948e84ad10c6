// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle (the engine is not available here). A plain
// path or file:// address is read at once; http:// goes out through .NET's HTTP client and is waited for, with the
// host replaced by WWW_HOST (default 127.0.0.1; "host:port" also replaces the port) so that no run
// reaches another machine. As in Unity, a request is not done on the frame that made it, unless the
// caller spins on isDone within that frame (the download goes on beside the main thread).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_lFields = new List<KeyValuePair<string, string>>();

		public void AddField(string szName, string szValue)
		{
			m_lFields.Add(new KeyValuePair<string, string>(szName, szValue));
		}
	}

	public sealed class AssetBundle : Object
	{
		internal Object m_mainAsset;

		public Object mainAsset
		{
			get { return m_mainAsset; }
		}

		public void Unload(bool bUnloadAllLoadedObjects)
		{
			if (bUnloadAllLoadedObjects && m_mainAsset != null && !(m_mainAsset is GameObject))
			{
				Destroy(m_mainAsset);
			}
			m_bDestroyed = true;
		}
	}

	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly string m_szUrl;
		private byte[] m_arBytes;
		private string m_szError;
		private bool m_bDone;
		private AssetBundle m_bundle;
		private readonly int m_iFrame = Time.frameCount;
		private int m_iLooks;

		public WWW(string szUrl)
		{
			m_szUrl = szUrl;
			Begin(null);
		}

		public WWW(string szUrl, WWWForm form)
		{
			m_szUrl = szUrl;
			Begin(form);
		}

		private void Begin(WWWForm form)
		{
			if (IsHttpUrl())
			{
				Uri uri;
				if (!Uri.TryCreate(m_szUrl, UriKind.Absolute, out uri))
				{
					Fail("Malformed URL");
					return;
				}
				UriBuilder builder = new UriBuilder(uri);
				string szHost = Environment.GetEnvironmentVariable("WWW_HOST") ?? "127.0.0.1";
				int iColon = szHost.IndexOf(':');
				if (iColon > 0)
				{
					builder.Port = int.Parse(szHost.Substring(iColon + 1));
					szHost = szHost.Substring(0, iColon);
				}
				builder.Host = szHost;
				Uri target = builder.Uri;
				Task task = Task.Run(async () =>
				{
					try
					{
						HttpResponseMessage response = form == null
							? await s_client.GetAsync(target)
							: await s_client.PostAsync(target, new FormUrlEncodedContent(form.m_lFields));
						m_arBytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
						{
							m_szError = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
					catch (Exception e)
					{
						m_szError = e.InnerException != null ? e.InnerException.Message : e.Message;
					}
					m_bDone = true;
				});
				task.Wait();
				return;
			}
			string szPath = m_szUrl.StartsWith("file://") ? m_szUrl.Substring(7) : m_szUrl;
			if (File.Exists(szPath))
			{
				m_arBytes = File.ReadAllBytes(szPath);
			}
			else
			{
				Fail("Couldn't open file " + szPath);
			}
			m_bDone = true;
		}

		private bool IsHttpUrl()
		{
			return m_szUrl.StartsWith("http://") || m_szUrl.StartsWith("https://");
		}

		private void Fail(string szError)
		{
			m_szError = szError;
			m_bDone = true;
		}

		/// <summary>Done from the next frame on, or from the second look at isDone in its own frame.</summary>
		private bool Landed
		{
			get { return m_bDone && (Time.frameCount != m_iFrame || m_iLooks > 1); }
		}

		public bool isDone
		{
			get
			{
				m_iLooks++;
				return Landed;
			}
		}

		public float progress
		{
			get { return Landed ? 1f : 0f; }
		}

		public string error
		{
			get { return Landed ? m_szError : null; }
		}

		public byte[] bytes
		{
			get { return Landed && m_arBytes != null ? m_arBytes : new byte[0]; }
		}

		public string text
		{
			get { return Landed && m_arBytes != null ? Encoding.UTF8.GetString(m_arBytes) : string.Empty; }
		}

		/// <summary>Frees the downloaded data, as the engine frees its native buffer.</summary>
		public void Dispose()
		{
			m_arBytes = null;
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_bundle == null && Landed && m_szError == null && m_arBytes != null)
				{
					m_bundle = new AssetBundle();
					m_bundle.name = Path.GetFileNameWithoutExtension(m_szUrl);
					m_bundle.m_mainAsset = Assets.Parse(text, m_bundle.name);
				}
				return m_bundle;
			}
		}
	}
}
