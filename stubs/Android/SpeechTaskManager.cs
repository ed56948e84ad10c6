// Stand-in for the Java class focus.game.libbtandroid.SpeechTaskManager (outside code, no device
// here): records no sound; a StartRecord/StopRecord pair leaves one upload info for the next Update.
namespace AndroidStubs
{
	public class SpeechTaskManager
	{
		private static bool m_bRecording = false;
		private static string m_szServerURL = string.Empty;
		private static string m_szAttachInfo = string.Empty;
		private static int m_iRecordCount = 0;
		private static SpeechUploadInfo m_kPending = null;

		public static void StartRecord(string szServerURL, string szLocalPath, string szAttachInfo)
		{
			m_bRecording = true;
			m_szServerURL = szServerURL;
			m_szAttachInfo = szAttachInfo;
		}

		public static void StopRecord()
		{
			if(!m_bRecording)
			{
				return;
			}
			m_bRecording = false;
			m_iRecordCount++;
			m_kPending = new SpeechUploadInfo();
			m_kPending.m_bValid = true;
			m_kPending.m_szServerURL = m_szServerURL;
			m_kPending.m_szFileName = "speech_" + m_iRecordCount;
			m_kPending.m_szAttachInfo = m_szAttachInfo;
		}

		public static void PlaySpeech(string szServerURL, string szFileName, string szLocalPath)
		{
			JavaRegistry.Write("Speech: play " + szFileName);
		}

		public static void ClearAll()
		{
			m_bRecording = false;
			m_kPending = null;
		}

		/// <summary>
		/// The finished recording's upload info once, then an info marked not valid.
		/// </summary>
		public static SpeechUploadInfo Update()
		{
			SpeechUploadInfo kInfo = m_kPending;
			m_kPending = null;
			if(kInfo == null)
			{
				kInfo = new SpeechUploadInfo();
			}
			return kInfo;
		}

		internal static void Reset()
		{
			m_bRecording = false;
			m_szServerURL = string.Empty;
			m_szAttachInfo = string.Empty;
			m_iRecordCount = 0;
			m_kPending = null;
		}
	}
}
