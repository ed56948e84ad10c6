// Stand-in for the Java class focus.game.libbtandroid.SpeechUploadInfo (outside code, no device
// here): the fields SpeechManager reads through JNI.
namespace AndroidStubs
{
	public class SpeechUploadInfo
	{
		public bool m_bValid = false;
		public string m_szServerURL = string.Empty;
		public string m_szFileName = string.Empty;
		public string m_szAttachInfo = string.Empty;
	}
}
