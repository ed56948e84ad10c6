/*
 * Drives a bike through an instance of a Java BikeAPI class, reached over raw JNI. CheckService
 * asks Java whether the bike service exists, and the stored result, m_bHasService, gates most
 * methods; without the service they skip Java and return a fixed value such as connected status, a
 * centred turn value or zero speed. Awake resolves the class and its method IDs. InitDevice stops
 * and releases any earlier BikeAPI object, creates a new one held by a global reference, and
 * starts it with a company name. The readers then call the cached methods on that object, and
 * OnDestroy releases the global references.
 */
using UnityEngine;
using System;

public class BikeSensorSystem2 : MonoBehaviour
{
	private bool m_bHasService = false;
	
	private IntPtr m_pBikeAPI = IntPtr.Zero;
	private IntPtr m_pClassID = IntPtr.Zero;
	private IntPtr m_pFuncConstructor = IntPtr.Zero;
	private IntPtr m_pFuncStart = IntPtr.Zero;
	private IntPtr m_pFuncStop = IntPtr.Zero;
	private IntPtr m_pFuncGetTurnValue = IntPtr.Zero;
	private IntPtr m_pFuncGetSpeedValue = IntPtr.Zero;
	private IntPtr m_pFuncGetHWMagnetResistValue = IntPtr.Zero;
	private IntPtr m_pFuncGetButtonEvent = IntPtr.Zero;
	private IntPtr m_pFuncGetBikeID = IntPtr.Zero;
	private IntPtr m_pFuncSetMagnetResist = IntPtr.Zero;
	private IntPtr m_pFuncGetStatus = IntPtr.Zero;
	private IntPtr m_pFuncClearAllButtonEvent = IntPtr.Zero;
	private IntPtr m_pFuncGetIAccountPersist = IntPtr.Zero;
	/// <summary>
	/// Zero until GetIAccountPersist first obtains an object, and reset whenever InitDevice
	/// replaces the BikeAPI object and on destroy.
	/// </summary>
	private IntPtr m_pIAccountPersist = IntPtr.Zero;
	
	private IntPtr m_pFuncSWControlMagnetResist = IntPtr.Zero;
	
	/// <summary>
	/// One slot shared by every one-parameter call: Start uses its object field,
	/// SWControlMagnetResist its boolean field and SetMagnetResist its int field, each written just
	/// before its call.
	/// </summary>
	private jvalue[] m_arkOneArg = new jvalue[1];
	private static jvalue[] m_arkEmptyArg = new jvalue[0];
	
	/// <summary>
	/// Decoded form of the packed int that GetButtonEvent reads from Java.
	/// </summary>
	public class ButtonEvent
	{
		public int BtnNo;
		public bool IsDown;
	}

	
	/// <summary>
	/// Being static, it can run before any instance exists, as BikeServiceChecker does. Only a
	/// local class reference is created and then released, and nothing is cached.
	/// </summary>
	public static bool CheckService()
	{
		IntPtr pClass = AndroidJNI.FindClass("dorlatro/bike/unity/BikeAPI");
		IntPtr pCheckService = AndroidJNI.GetStaticMethodID(pClass, "CheckService", "()Z");
		bool bResult = AndroidJNI.CallStaticBooleanMethod(pClass, pCheckService, m_arkEmptyArg);
		AndroidJNI.DeleteLocalRef(pClass);
		if(bResult == false)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// m_bHasService must be set before FindFunction, which returns early without the service. The
    /// thread is attached to the JVM before FindFunction's lookups.
    /// </summary>
    void Awake()
    {
    	m_bHasService = CheckService();
    	Debug.LogError("BikeSensorSystem Awake()");
		AndroidJNI.AttachCurrentThread();
    	FindFunction();
    }
    
    public void FindFunction()
    {
    	if(!m_bHasService)
    	{
    		return;
    	}
		// The class is held as a global ref, as it outlives this frame's local refs; the one of an
		// earlier lookup is released before it is replaced, and the lookup's local ref after it.
		if(!m_pClassID.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pClassID);
		}
		IntPtr pClass = AndroidJNI.FindClass("dorlatro/bike/unity/BikeAPI");
    	m_pClassID = AndroidJNI.NewGlobalRef(pClass);
		AndroidJNI.DeleteLocalRef(pClass);
		m_pFuncConstructor = AndroidJNI.GetMethodID(m_pClassID, "<init>", "()V");
		m_pFuncStart = AndroidJNI.GetMethodID(m_pClassID, "Start", "(Ljava/lang/String;)V");
		m_pFuncStop = AndroidJNI.GetMethodID(m_pClassID, "Stop", "()V");
		m_pFuncGetTurnValue = AndroidJNI.GetMethodID(m_pClassID, "GetTurnValue", "()I");
		m_pFuncGetSpeedValue = AndroidJNI.GetMethodID(m_pClassID, "GetSpeedValue", "()I");
		m_pFuncGetHWMagnetResistValue = AndroidJNI.GetMethodID(m_pClassID, "GetHWMagnetResist", "()I");
		m_pFuncGetButtonEvent = AndroidJNI.GetMethodID(m_pClassID, "GetButtonEvent", "()I");
		m_pFuncGetBikeID = AndroidJNI.GetMethodID(m_pClassID, "GetBikeID", "()Ljava/lang/String;");
		m_pFuncSetMagnetResist = AndroidJNI.GetMethodID(m_pClassID, "SetMagnetResist", "(I)V");
		m_pFuncGetStatus = AndroidJNI.GetMethodID(m_pClassID, "GetStatus", "()I");
		m_pFuncClearAllButtonEvent = AndroidJNI.GetMethodID(m_pClassID, "ClearAllButtonEvent", "()V");
		m_pFuncGetIAccountPersist = AndroidJNI.GetMethodID(m_pClassID, "GetIAccountPersist", "()Lmolonetwork/account/IAccountPersist;");
		m_pFuncSWControlMagnetResist = AndroidJNI.GetMethodID(m_pClassID, "SWControlMagnetResist", "(Z)V");
    }
    
	/// <summary>
	/// It may be called repeatedly. Dropping the cached IAccountPersist reference makes
	/// GetIAccountPersist fetch it again from the new object.
	/// </summary>
	public void InitDevice(string szCompanyName)
	{
		if(!m_bHasService)
		{
			return;
		}
		Debug.LogError("Start BikeSensor System: InitDevice");
		Debug.LogError("Start BikeSensor System: cancel Previous BikeAPI subscription first");
		// to ensure bikeAPI unsubscribe before construct or destruct
		StopAll();
		Debug.LogError("BikeAPI subscription cancelled, Ready to remove BikeAPI object");
		if(!m_pBikeAPI.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pBikeAPI);
			m_pBikeAPI = IntPtr.Zero;
		}
		Debug.LogError("BikeAPI object removed");
		if(!m_pIAccountPersist.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pIAccountPersist);
			m_pIAccountPersist = IntPtr.Zero;
		}
		FindFunction();
		Debug.LogError("New BikeAPI");
		IntPtr pBikeAPI = AndroidJNI.NewObject(m_pClassID, m_pFuncConstructor, m_arkEmptyArg);
		Debug.LogError("BikeAPI to Global Reference");
		// A global reference keeps the BikeAPI object valid across frames, and the local one is
		// released. Earlier instances were released above, so only one is held at a time.
		m_pBikeAPI = AndroidJNI.NewGlobalRef(pBikeAPI);
		AndroidJNI.DeleteLocalRef(pBikeAPI);
		Debug.LogError("BikeAPI Created");
		// The company name goes to Start as a Java string in the object field of m_arkOneArg, and
		// its local reference is deleted once Start has returned.
		IntPtr pString = AndroidJNI.NewStringUTF(szCompanyName);
		m_arkOneArg[0].l = pString;
		AndroidJNI.CallVoidMethod(m_pBikeAPI, m_pFuncStart, m_arkOneArg);
		Debug.LogError("call BikeAPI::Start()");
		AndroidJNI.DeleteLocalRef(pString);
		Debug.LogError("BikeSensorSystem2::InitDevice() Done");
	}
	
	/// <summary>
	/// The flag is passed as a JNI boolean to the Java method of the same name.
	/// </summary>
	public void SWControlMagnetResist(bool bEnable)
	{
		if(!m_bHasService)
		{
			return;
		}
		m_arkOneArg[0].z = bEnable;
		AndroidJNI.CallVoidMethod(m_pBikeAPI, m_pFuncSWControlMagnetResist, m_arkOneArg);
	}
	
	public void StopAll()
	{
		// Before the first InitDevice there is no BikeAPI object to stop.
		if(!m_bHasService || m_pBikeAPI.Equals(IntPtr.Zero))
		{
			return;
		}
		AndroidJNI.CallVoidMethod(m_pBikeAPI, m_pFuncStop, m_arkEmptyArg);
	}
	
	/// <summary>
	/// Status 2 counts as connected. Without the service this reports connected, which matches
	/// GetStatus returning 2 in that case.
	/// </summary>
	public bool IsInConnectedState()
	{
		if(!m_bHasService)
		{
			return true;
		}
		int iStatus = AndroidJNI.CallIntMethod(m_pBikeAPI, m_pFuncGetStatus, m_arkEmptyArg);
		if(iStatus == 2)
		{
			return true;
		}
		return false;
	}
	
	public int GetStatus()
	{
		int iStatus = 0;
		if(!m_bHasService)
		{
			return 2;
		}
		iStatus = AndroidJNI.CallIntMethod(m_pBikeAPI, m_pFuncGetStatus, m_arkEmptyArg);
		return iStatus;
	}
	
	public int GetTurnValue()
	{
		int iValue = 0;
		if(!m_bHasService)
		{
			// BikeInput's default centre, so the stem lean reads 0.
			return 300;
		}
		iValue = AndroidJNI.CallIntMethod(m_pBikeAPI, m_pFuncGetTurnValue, m_arkEmptyArg);
		return iValue;
	}
	
	public int GetSpeedValue()
	{
		int iValue = 0;
		if(!m_bHasService)
		{
			return 0;
		}
		iValue = AndroidJNI.CallIntMethod(m_pBikeAPI, m_pFuncGetSpeedValue, m_arkEmptyArg);
		return iValue;
	}

	public int GetHWMagnetResistValue()
	{
		int iValue = 0;
		if(!m_bHasService)
		{
			return 0;
		}
		iValue = AndroidJNI.CallIntMethod(m_pBikeAPI, m_pFuncGetHWMagnetResistValue, m_arkEmptyArg);
		return iValue;
	}

	public string GetBikeID()
	{
		string szBikeID = string.Empty;
		if(!m_bHasService)
		{
			return string.Empty;
		}
		szBikeID = AndroidJNI.CallStringMethod(m_pBikeAPI, m_pFuncGetBikeID, m_arkEmptyArg);
		return szBikeID;
	}
	
	/// <summary>
	/// Java packs an event into one int, and 0 means none, which is returned as null. The button
	/// number is the value shifted right by 8, and bit 0 tells whether it is pressed. For example,
	/// 0x0301 gives button 3 down and 0x0300 gives button 3 up; bits 1 to 7 are not read.
	/// </summary>
	public ButtonEvent GetButtonEvent()
	{
		ButtonEvent pReturn = null;
		int iResult = 0;
		if(!m_bHasService)
		{
			return null;
		}
		iResult = AndroidJNI.CallIntMethod(m_pBikeAPI, m_pFuncGetButtonEvent, m_arkEmptyArg);
		if(iResult == 0)
		{
			return null;
		}
		Debug.LogError("BikeSensorSystem2::GetButtonEvent: " + iResult);
		
		
		pReturn = new ButtonEvent();
		pReturn.BtnNo = iResult >> 8;
		pReturn.IsDown = ((iResult & 0x01) == 1)? true : false;
		return pReturn;
	}
	
	public void ClearAllButtonEvent()
	{
		if(!m_bHasService)
		{
			return;
		}
		AndroidJNI.CallVoidMethod(m_pBikeAPI, m_pFuncClearAllButtonEvent, m_arkEmptyArg);
	}
	
	void OnDestroy()
	{
		if(!m_bHasService)
		{
			return;
		}
		Debug.LogError("BikeSensorSystem2 Ondestroy()");
		// Global references are released before the cached IDs are cleared. Method IDs are not
		// references, so they are only reset to zero.
		if(!m_pBikeAPI.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pBikeAPI);
			m_pBikeAPI = IntPtr.Zero;
		}
		if(!m_pIAccountPersist.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pIAccountPersist);
			m_pIAccountPersist = IntPtr.Zero;
		}
		if(!m_pClassID.Equals(IntPtr.Zero))
		{
			AndroidJNI.DeleteGlobalRef(m_pClassID);
			m_pClassID = IntPtr.Zero;
		}
		if(!m_pFuncConstructor.Equals(IntPtr.Zero))
		{
			m_pFuncConstructor = IntPtr.Zero;
		}
		if(!m_pFuncStart.Equals(IntPtr.Zero))
		{
			m_pFuncStart = IntPtr.Zero;
		}
		if(!m_pFuncStop.Equals(IntPtr.Zero))
		{
			m_pFuncStop = IntPtr.Zero;
		}
		if(!m_pFuncGetTurnValue.Equals(IntPtr.Zero))
		{
			m_pFuncGetTurnValue = IntPtr.Zero;
		}
		if(!m_pFuncGetSpeedValue.Equals(IntPtr.Zero))
		{
			m_pFuncGetSpeedValue = IntPtr.Zero;
		}
		if(!m_pFuncGetHWMagnetResistValue.Equals(IntPtr.Zero))
		{
			m_pFuncGetHWMagnetResistValue = IntPtr.Zero;
		}
		if(!m_pFuncGetButtonEvent.Equals(IntPtr.Zero))
		{
			m_pFuncGetButtonEvent = IntPtr.Zero;
		}
		if(!m_pFuncGetBikeID.Equals(IntPtr.Zero))
		{
			m_pFuncGetBikeID = IntPtr.Zero;
		}
		if(!m_pFuncSetMagnetResist.Equals(IntPtr.Zero))
		{
			m_pFuncSetMagnetResist = IntPtr.Zero;
		}
		if(!m_pFuncGetStatus.Equals(IntPtr.Zero))
		{
			m_pFuncGetStatus = IntPtr.Zero;
		}
		if(!m_pFuncSWControlMagnetResist.Equals(IntPtr.Zero))
		{
			m_pFuncSWControlMagnetResist = IntPtr.Zero;
		}
	}
	
	/// <summary>
	/// The level is sent in the int field of the shared argument slot.
	/// </summary>
	public void SetMagnetResist(int iValue)
	{
		if(!m_bHasService)
		{
			return;
		}
    	m_arkOneArg[0].i = iValue;
    	AndroidJNI.CallVoidMethod(m_pBikeAPI, m_pFuncSetMagnetResist, m_arkOneArg);
	}

	/// <summary>
	/// Returns 0 without calling Java; GetHWMagnetResistValue is the method that queries the bike.
	/// </summary>
	public int GetHWMagnetResist()
	{
		return 0;
	}
	
	/// <summary>
	/// Returns zero without the service or before InitDevice has created a BikeAPI object. The
	/// first non-null result is kept as a global reference and returned by later calls. A null
	/// result is not cached, so the next call asks Java again.
	/// </summary>
	public IntPtr GetIAccountPersist()
	{
		if(!m_bHasService)
		{
			return IntPtr.Zero;
		}
		Debug.Log("GetIAccountPersist a");
		if(m_pBikeAPI.Equals(IntPtr.Zero))
		{
			return IntPtr.Zero;
		}
		Debug.Log("GetIAccountPersist b");
		if(!m_pIAccountPersist.Equals(IntPtr.Zero))
		{
			return m_pIAccountPersist;
		}
		Debug.Log("GetIAccountPersist c");
		IntPtr pPersist = AndroidJNI.CallObjectMethod(m_pBikeAPI, m_pFuncGetIAccountPersist, m_arkEmptyArg);
		if(!pPersist.Equals(IntPtr.Zero))
		{
			Debug.Log("GetIAccountPersist non-zero");
			m_pIAccountPersist = AndroidJNI.NewGlobalRef(pPersist);
		}
		else
		{
			Debug.Log("GetIAccountPersist zero");
		}
		return m_pIAccountPersist;
	}
}
