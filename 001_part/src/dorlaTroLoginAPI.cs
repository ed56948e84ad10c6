/*
 * Wraps a Java login class through JNI. The constructor resolves the class and its method ids,
 * creates the Java login module from three passed-in Java object handles and a service number, and
 * starts its login. Later calls forward state queries, account lookup and backspace presses to
 * that module. StartLobby calls a static Java method and works without an instance. Class, module
 * and account handles are global references that Dispose deletes, and Dispose also clears the
 * method ids.
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class dorlaTroLoginAPI {
	private bool m_bBackSpaceDown;
	private IntPtr m_pFuncConstructor = IntPtr.Zero;
	private IntPtr m_pFuncStartLogin = IntPtr.Zero;
	private IntPtr m_pFuncGetStateInt = IntPtr.Zero;
	private IntPtr m_pFuncGetAccout = IntPtr.Zero;
	private IntPtr m_pFuncDispose = IntPtr.Zero;
	private IntPtr m_pFuncRemoveEditTextLastChar = IntPtr.Zero;
	private IntPtr m_pILoginModule = IntPtr.Zero;
	private IntPtr m_pIAccount = IntPtr.Zero;
	private jvalue[] m_arkThreeArg = new jvalue[3];
	private jvalue[] m_arkFourArg = new jvalue[4];
	
	public dorlaTroLoginAPI (IntPtr pINetwork, IntPtr pINetServiceMain, IntPtr pIAccountPersist, int iMainServiceNo)
	{
		// JNI calls need the current thread attached to the Java VM.
		AndroidJNI.AttachCurrentThread ();
		// A global ref, as the static handle outlives this frame's local refs; the lookup's local
		// ref is released.
		IntPtr pClass = AndroidJNI.FindClass ("dorlatro/login/unity/LoginAPI");
		m_pClassID = AndroidJNI.NewGlobalRef(pClass);
		AndroidJNI.DeleteLocalRef(pClass);
		Debug.LogError("CdorlaTroLoginAPI g");
		
		m_pFuncConstructor = AndroidJNI.GetMethodID(m_pClassID, "<init>", "(Llannezo/api/INetwork;Llannezo/api/INetService;Llannezo/account/IAccountPersist;I)V");
		Debug.LogError("CdorlaTroLoginAPI h");
		m_pFuncStartLogin = AndroidJNI.GetMethodID(m_pClassID, "StartLogin", "()V");
		Debug.LogError("CdorlaTroLoginAPI c");
		m_pFuncGetStateInt = AndroidJNI.GetMethodID(m_pClassID, "GetStateInt", "()I");
		Debug.LogError("CdorlaTroLoginAPI d");
		m_pFuncGetAccout = AndroidJNI.GetMethodID(m_pClassID, "GetAccount", "()Llannezo/account/IAccount;");
		Debug.LogError("CdorlaTroLoginAPI e");
		m_pFuncDispose = AndroidJNI.GetMethodID(m_pClassID, "Dispose", "()V");
		Debug.LogError("CdorlaTroLoginAPI f");
		m_pFuncRemoveEditTextLastChar = AndroidJNI.GetMethodID(m_pClassID, "RemoveEditTextLastChar", "()V");
		m_pFuncStartLobby = AndroidJNI.GetStaticMethodID (m_pClassID, "StartLobby","()V");
		
		// .l holds the object references and .i the int, in the order of the constructor
		// signature.
		m_arkFourArg[0].l = pINetwork;
		m_arkFourArg[1].l = pINetServiceMain;
		m_arkFourArg[2].l = pIAccountPersist;
		m_arkFourArg[3].i = iMainServiceNo;
		
		IntPtr pAccountModule = AndroidJNI.NewObject(m_pClassID, m_pFuncConstructor, m_arkFourArg);	
		Debug.LogError("CdorlaTroLoginAPI i");
		if(!pAccountModule.Equals(IntPtr.Zero))
		{
			// NewObject returns a local reference that is only valid for the current native frame;
			// the global ref keeps the module usable from later frames until Dispose, and the
			// local one is released.
			m_pILoginModule = AndroidJNI.NewGlobalRef(pAccountModule);	
			AndroidJNI.DeleteLocalRef(pAccountModule);
			Debug.LogError("CdorlaTroLoginAPI j");
		}
		else
		{
			Debug.LogError("Create ILoginModule failed");
			// On failure the module stays zero, so the instance methods below return early or give
			// zero.
			return;
		}
		Debug.LogError("CdorlaTroLoginAPI k");
		int iState;
		// Reached only when creation succeeded, so m_pILoginModule is set here.
		iState = AndroidJNI.CallIntMethod(m_pILoginModule, m_pFuncGetStateInt, m_arkEmptyArg);
		Debug.LogError("CdorlaTroLoginAPI Test Get State:" + iState);

		AndroidJNI.CallVoidMethod(m_pILoginModule, m_pFuncStartLogin, m_arkEmptyArg);
		Debug.LogError("CdorlaTroLoginAPI l");
	}
	
	//=============================================================================
	static IntPtr m_pClassID = IntPtr.Zero;	
	static IntPtr m_pFuncStartLobby = IntPtr.Zero;

	static jvalue[] m_arkEmptyArg = new jvalue[0];	
	//=============================================================================
	
	public void StartLogin()
	{
		return;
	}

	public int GetStateInt()
	{
		int iRet = 0;
		
		if(m_pILoginModule.Equals(IntPtr.Zero))
		{		
			return iRet;	
		}

		iRet = AndroidJNI.CallIntMethod(m_pILoginModule, m_pFuncGetStateInt, m_arkEmptyArg);
		return iRet;
	}
	
	public static void StartLobby()
	{
		AndroidJNI.AttachCurrentThread ();
		// Resolves the class and method again when they are zero, as before any constructor call
		// or after Dispose cleared them.
		if (m_pClassID.Equals (IntPtr.Zero)) {
			IntPtr pClass = AndroidJNI.FindClass ("dorlatro/login/unity/LoginAPI");
			m_pClassID = AndroidJNI.NewGlobalRef(pClass);
			AndroidJNI.DeleteLocalRef(pClass);
		} 

		if (m_pFuncStartLobby.Equals (IntPtr.Zero)) {
			m_pFuncStartLobby = AndroidJNI.GetStaticMethodID (m_pClassID, "StartLobby","()V");					
		}
			
		AndroidJNI.CallStaticVoidMethod (m_pClassID, m_pFuncStartLobby, m_arkEmptyArg);
	}
	
	public void UpdateGUI()
	{
		if(m_pILoginModule.Equals(IntPtr.Zero))
		{
			return;
		}

		if(Input.GetKeyDown(KeyCode.Backspace))
		{
			// m_bBackSpaceDown limits forwarding to once per press: it is set when the press is
			// handled and cleared on any frame without a new key-down.
			if(!m_bBackSpaceDown)
			{
				m_bBackSpaceDown = true;
				Debug.LogError("######################  Get Backspace");
				AndroidJNI.CallVoidMethod(m_pILoginModule, m_pFuncRemoveEditTextLastChar, m_arkEmptyArg);
			}
		}
		else
		{
			
			m_bBackSpaceDown = false;		
		}
	}

	public IntPtr GetIAccount()
	{
		if(m_pILoginModule.Equals(IntPtr.Zero))
		{	
			return IntPtr.Zero;		
		}

		// The account is fetched once and kept as a global reference, so later calls return the
		// same handle until Dispose.
		if(!m_pIAccount.Equals(IntPtr.Zero))
		{		
			return m_pIAccount;		
		}

	    // The call's local reference is promoted and then released, since it would not stay valid
	    // past this frame.
	    IntPtr pAccount = AndroidJNI.CallObjectMethod(m_pILoginModule,m_pFuncGetAccout, m_arkEmptyArg);
		m_pIAccount = AndroidJNI.NewGlobalRef(pAccount);
		AndroidJNI.DeleteLocalRef(pAccount);
		return m_pIAccount;
	}
		
	public void Dispose()
	{
		if(!m_pILoginModule.Equals(IntPtr.Zero))
		{
			AndroidJNI.CallVoidMethod(m_pILoginModule, m_pFuncDispose, m_arkEmptyArg);
			AndroidJNI.DeleteGlobalRef(m_pILoginModule);
			m_pILoginModule = IntPtr.Zero;
		}

		if(!m_pIAccount.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pIAccount);
			m_pIAccount = IntPtr.Zero;
		}

		// The class reference is static, so this clears it for StartLobby too, which resolves it
		// again on its next call.
		if(!m_pClassID.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pClassID);
			m_pClassID = IntPtr.Zero;
		}

		// Method IDs are not references, so they are only cleared, never deleted.
		if(!m_pFuncRemoveEditTextLastChar.Equals(IntPtr.Zero))
		{
			m_pFuncRemoveEditTextLastChar = IntPtr.Zero;
		}

		if(!m_pFuncConstructor.Equals(IntPtr.Zero))
		{
			m_pFuncConstructor = IntPtr.Zero;
		}

		if(!m_pFuncStartLogin.Equals(IntPtr.Zero))
		{
			m_pFuncStartLogin = IntPtr.Zero;
		}

		if(!m_pFuncGetStateInt.Equals(IntPtr.Zero))
		{
			m_pFuncGetStateInt = IntPtr.Zero;
		}

		if(!m_pFuncGetAccout.Equals(IntPtr.Zero))
		{
			m_pFuncGetAccout = IntPtr.Zero;
		}

		if(!m_pFuncDispose.Equals(IntPtr.Zero))
		{
			m_pFuncDispose = IntPtr.Zero;
		}

		if(!m_pFuncStartLobby.Equals(IntPtr.Zero))
		{
			m_pFuncStartLobby = IntPtr.Zero;
		}
	}
}
