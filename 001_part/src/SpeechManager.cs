/*
 * Bridges to a Java speech task manager class on Android through AndroidJavaClass and raw JNI.
 * Start must run first: it stores the class and the IDs of its static Update method and of the
 * four fields of the returned upload-info object, all in static fields shared by every instance.
 * The record, play and clear methods forward to static Java methods with the server URL and local
 * path. ProcessSpeech polls Update and copies a valid result into a managed SpeechUploadInfo.
 */
using UnityEngine;
using System;

public class SpeechManager : MonoBehaviour	
{
	/// <summary>
	/// Sent as the server argument of StartRecord and PlaySpeech.
	/// </summary>
	public static string		m_szServerURL			= "http://203.0.113.10:15890";
	/// <summary>
	/// Passed as the local path argument to StartRecord and PlaySpeech.
	/// </summary>
	public static string		m_szLocalPath			= Application.persistentDataPath;
	
	// java stuff
	private static AndroidJavaClass		m_pkSpeechJavaClass		= null;
	private static IntPtr				m_javaClassID			= IntPtr.Zero;
	private static IntPtr				m_updateMethodID		= IntPtr.Zero;
	private static IntPtr				m_validFieldID			= IntPtr.Zero;
	private static IntPtr				m_serverURLFieldID		= IntPtr.Zero;
	private static IntPtr				m_fileNameFieldID		= IntPtr.Zero;
	private static IntPtr				m_attachInfoFieldID		= IntPtr.Zero;
	/// <summary>
	/// Shared empty argument array for the no-argument Update call.
	/// </summary>
	private static jvalue[]				m_emptyArgs				= new jvalue[0];

	void Start()
	{
		// get java class object
		m_pkSpeechJavaClass	= new AndroidJavaClass("focus.game.libbtandroid.SpeechTaskManager");
		// The raw class handle is what the JNI static call in ProcessSpeech needs.
		m_javaClassID		= m_pkSpeechJavaClass.GetRawClass();

		// get every method
		m_updateMethodID	= AndroidJNI.GetStaticMethodID(m_javaClassID, 
																"Update", 
																"()Lfocus/game/libbtandroid/SpeechUploadInfo;");
        IntPtr uploadInfoClass	= AndroidJNI.FindClass("focus/game/libbtandroid/SpeechUploadInfo");
		m_validFieldID			= AndroidJNI.GetFieldID(uploadInfoClass,
														"m_bValid",
														"Z");
		m_serverURLFieldID		= AndroidJNI.GetFieldID(uploadInfoClass,
														"m_szServerURL",
														"Ljava/lang/String;");
		m_fileNameFieldID		= AndroidJNI.GetFieldID(uploadInfoClass,
														"m_szFileName",
														"Ljava/lang/String;");
		m_attachInfoFieldID		= AndroidJNI.GetFieldID(uploadInfoClass,
														"m_szAttachInfo",
														"Ljava/lang/String;");
	}

	public void StartRecord(string szAttachInfo)
	{
		m_pkSpeechJavaClass.CallStatic("StartRecord", new object[]{m_szServerURL, m_szLocalPath, szAttachInfo});
	}
	
	public void StopRecord()
	{
		m_pkSpeechJavaClass.CallStatic("StopRecord", new object[]{});
	}
	
	public void PlaySpeech(byte btServerIndex, string szFileName)
	{
		// Argument order differs from StartRecord: URL, file name, then local path.
		m_pkSpeechJavaClass.CallStatic("PlaySpeech", new object[]{m_szServerURL, szFileName, m_szLocalPath});
	}
	
	public void ClearAll()
	{
		m_pkSpeechJavaClass.CallStatic("ClearAll", new object[]{});
	}
	
	public SpeechUploadInfo ProcessSpeech()
	{
		SpeechUploadInfo pkInfo = null;
		// call process function
		IntPtr pkRetInfo = AndroidJNI.CallStaticObjectMethod(m_javaClassID, m_updateMethodID, m_emptyArgs);
		// check valid status
		bool bValid = AndroidJNI.GetBooleanField(pkRetInfo, m_validFieldID);
		// Returns null when the Java side reports no valid result, so callers must check.
		if(bValid)
		{
			Debug.Log("Find Speech update function ~~~~~~~~~~~~~~~~~~");
			pkInfo = new SpeechUploadInfo();
			// get server url
			pkInfo.m_szServerURL = AndroidJNI.GetStringField(pkRetInfo, m_serverURLFieldID);				
			Debug.Log("Finding m_szServerURL parameter ~~~~~~~~~~~~~~~~~~" + pkInfo.m_szServerURL);
			// get file name
			pkInfo.m_szFileName = AndroidJNI.GetStringField(pkRetInfo, m_fileNameFieldID);
			Debug.Log("Finding m_szFileName parameter ~~~~~~~~~~~~~~~~~~" + pkInfo.m_szFileName);
			// get attach info
			pkInfo.m_szAttachInfo = AndroidJNI.GetStringField(pkRetInfo, m_attachInfoFieldID);
		}					
		// Frees the local reference to the Java result so repeated polling does not pile up
		// references.
		AndroidJNI.DeleteLocalRef(pkRetInfo);

		return pkInfo;
	}

    ///---------------------------------------------------------------------
    /// class part
    ///---------------------------------------------------------------------
    public class SpeechUploadInfo
    {
        /// <summary>
        /// These stay empty unless ProcessSpeech fills them from a valid Java result.
        /// </summary>
        public string           m_szServerURL           = string.Empty;
        public string           m_szFileName            = string.Empty;
        public string           m_szAttachInfo          = string.Empty;
    }
}
