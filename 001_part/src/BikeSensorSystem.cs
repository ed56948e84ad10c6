/*
 * Wraps a static Java bike-sensor class through Unity's JNI bridge, keeping a local state machine,
 * m_eState, in step with the results of the Java calls. Most methods forward one static Java call
 * by name. Awake resolves raw JNI method and field IDs once, so the per-frame readers GetEvent,
 * GetTurnValue and GetSpeedValue call Java without name lookups. Awake also reads the device
 * status, and if a bike is already connected, whether calibration is saved for its ID decides if
 * the login or the calibration screen opens. Searching may only start from eReady, which
 * UpdateDeviceStatus sets when Java reports status 3.
 */
using UnityEngine;
using System;
using System.Collections;

public class BikeSensorSystem : MonoBehaviour
{
	private AndroidJavaClass m_pkBTJavaClass = null;
	private IntPtr m_pkBTJavaClassID = IntPtr.Zero;

	private IntPtr m_activityObjectID = IntPtr.Zero;
	private IntPtr m_outputSensorMethodID = IntPtr.Zero;
	private IntPtr m_eEventIDFieldID = IntPtr.Zero;
	private IntPtr m_eSensorIDFieldID = IntPtr.Zero;
	private IntPtr m_iValueFieldID = IntPtr.Zero;
	private IntPtr m_fValueFieldID = IntPtr.Zero;
	private IntPtr m_getTurnValueMethodID = IntPtr.Zero;
  	private IntPtr m_getSpeedValueMethodID = IntPtr.Zero;
  
  	private bool m_bInitialized = false;
	/// <summary>
	/// GetStatus exposes this as the enum's position (eNone 0 through eConnectFailed 8), which is
	/// not the numbering of the Java status codes that UpdateDeviceStatus translates.
	/// </summary>
	private EState m_eState;
  
	/// <summary>
	/// GetEvent reuses this one instance, overwrites its fields on every call and returns it, so a
	/// caller must copy the values it needs before reading the next event.
	/// </summary>
	private SensorEvent m_pkSensorEvent = new SensorEvent();
	/// <summary>
	/// Filled in place on each GetEvent call; being static, it is shared by all instances of this
	/// component.
	/// </summary>
	private static jvalue[] m_args = new jvalue[1];
//for GetTurnValue ( No args )
  	private static jvalue[] m_emptyArgs = new jvalue[0];
  
	private SensorEvent m_pkNullEvent = new SensorEvent();

	private enum EState
	{
		eNone = 0,
		eNotSupport,
		eInitializing,
		eReady,
		eBTRefused,
		eSearching,
		eSearchingFinished,
		eConnected,
		eConnectFailed,
	}
	
	void Awake()
	{
		// The raw class pointer is what the cached static method IDs are invoked against in
		// GetEvent, GetTurnValue and GetSpeedValue.
		m_pkBTJavaClass = new AndroidJavaClass("focus.game.libbtandroid.BikeSensorSystem");
		m_pkBTJavaClassID = m_pkBTJavaClass.GetRawClass();
		if(m_pkBTJavaClass != null)
		{
			m_activityObjectID = m_pkBTJavaClass.GetRawClass();
			IntPtr pBTJavaClass = AndroidJNI.FindClass("focus/game/libbtandroid/BikeSensorSystem");
			// The signature means it takes an int group and returns an OutputSensorEvent, whose
			// three int fields and one float field are then read by the IDs below.
			m_outputSensorMethodID = AndroidJNI.GetStaticMethodID(pBTJavaClass, "GetEvent", "(I)Lfocus/game/libbtandroid/OutputSensorEvent;");
			IntPtr pOutputSenseorEvent = AndroidJNI.FindClass("focus/game/libbtandroid/OutputSensorEvent");
			m_eEventIDFieldID = AndroidJNI.GetFieldID(pOutputSenseorEvent, "m_eEventID", "I");
			m_eSensorIDFieldID = AndroidJNI.GetFieldID(pOutputSenseorEvent, "m_eSensorID", "I");
			m_iValueFieldID = AndroidJNI.GetFieldID(pOutputSenseorEvent, "m_iValue", "I");
			m_fValueFieldID = AndroidJNI.GetFieldID(pOutputSenseorEvent, "m_fValue", "F");
			m_getTurnValueMethodID = AndroidJNI.GetStaticMethodID(pBTJavaClass, "GetTurnValue", "()I");
			m_getSpeedValueMethodID = AndroidJNI.GetStaticMethodID(pBTJavaClass, "GetSpeedValue", "()I");
			
			// check bike status for the first time
			UpdateDeviceStatus();
			if(IsInConnectedState())
			{
				SetCalibrateValue();
				string szBikeID = GetBikeID();
				Debug.Log("connected bike id: " + szBikeID);

				BikeCalibratePersist pkCalibLoader = new BikeCalibratePersist();
				if(pkCalibLoader.Load(szBikeID))
				{
					// skip calibration
					GUIManager.EnableGUI(eGUIName.LOGIN, null, null, false, true);
				}
				else
				{
					// need to calibrate bike
					GUIManager.EnableGUI(eGUIName.BikeCalibrate, null, null, false, true);
				}
			}
		}
	}
	
	public string GetBikeID()
	{
		return m_pkBTJavaClass.CallStatic<string>("GetBikeID");
	}

	/// <summary>
	/// Returns -2 with no Java class, otherwise Java's result, where only 0 marks the component
	/// initialized. The state becomes eInitializing whatever Java returns, so UpdateDeviceStatus is
	/// what learns the real status.
	/// </summary>
	public int InitDevice()
	{
		int iRet = 0;
		if(m_pkBTJavaClass == null)
		{
			return -2;
		}
		iRet = m_pkBTJavaClass.CallStatic<int>("InitDevice", 1);
		if(iRet == 0)
		{
			m_bInitialized = true;
		}
		m_eState = EState.eInitializing;
		return iRet;
	}
	
	/// <summary>
	/// Only resets the local state; no Java call is made, so the connection itself is left as it
	/// is.
	/// </summary>
	public void StopAll()
	{
		m_eState = EState.eNone;
	}
	
	public bool IsInitialized()
	{
		return m_bInitialized;
	}
	
	public int GetStatus()
	{
		return (int)m_eState;
	}
	
	/// <summary>
	/// Java codes map as 0 eInitializing, 1 eBTRefused, 2 eNotSupport, 3 eReady, 4 eConnected, 5
	/// eConnectFailed. Any other code, or a missing Java class, leaves m_eState unchanged.
	/// </summary>
	public void UpdateDeviceStatus()
	{
		if(m_pkBTJavaClass == null)
		{
			return;
		}
		int iRet = m_pkBTJavaClass.CallStatic<int>("GetDeviceStatus");
		switch(iRet)
		{
			case 0 :
			{
				m_eState = EState.eInitializing;
			}
			break;
			case 1 : 
			{
				m_eState = EState.eBTRefused;
			}
			break;
			case 2 :
			{
				m_eState = EState.eNotSupport;
			}
			break;
			case 3 :
			{
				m_eState = EState.eReady;
			}
			break;
			case 4 :
			{
				m_eState = EState.eConnected;
				// A new coroutine starts each time status 4 is read, and each one reapplies the
				// saved calibration once Main's bike input exists.
				StartCoroutine(SetCalibrateValue());
			}
			break;
			case 5 :
			{
				m_eState = EState.eConnectFailed;
			}
			break;
		}
	}

	public bool IsInConnectedState()
	{
		if(m_eState == EState.eConnected)
		{
			return true;
		}
		return false;
	}
  
  	/// <summary>
  	/// Yields one frame at a time until the input object exists, then applies the stored steering
  	/// minimum, maximum and middle and the left-brake minimum and maximum for the current bike ID.
  	/// If nothing is stored, nothing is applied.
  	/// </summary>
  	private IEnumerator SetCalibrateValue()
	{
		// wait until Main initialized
		while(Main.g_bikeInput == null)
		{
			yield return null;
		}
	
		BikeCalibratePersist pkPersist = new BikeCalibratePersist();
		if(pkPersist.Load(GetBikeID()))
		{
			// set bike calibrate value
			Main.g_bikeInput.SetStemCalibrateValue(pkPersist.m_iMinSteering,
												   pkPersist.m_iMaxSteering,
												   pkPersist.m_iMidSteering);
		
			Main.g_bikeInput.SetLBreakCalibrateValue(pkPersist.m_iMinLeftBreak,
													 pkPersist.m_iMaxLeftBreak);
		}
	}
	
	/// <summary>
	/// Returns false with no Java class or in any state other than eReady. The state moves to
	/// eSearching only when Java returns true.
	/// </summary>
	public bool StartSearchingDevice()
	{
		bool bRet = true;
		if(m_pkBTJavaClass == null)
		{
			return false;
		}
		if(m_eState != EState.eReady)
		{
			return false;
		}	
		bRet = m_pkBTJavaClass.CallStatic<bool>("StartSearchingRemoteDevice");
		if(bRet == true)
		{
			m_eState = EState.eSearching;
		}
		return bRet;
	}
	
	public bool IsSearchingFinished()
	{
		bool bRet = true;
		if(m_pkBTJavaClass == null)
		{
			return true;
		}
		bRet = m_pkBTJavaClass.CallStatic<bool>("IsSearchingFinished");
		return bRet;
	}
	
	public void StopSearchingRemoteDevice()
	{
		if(m_pkBTJavaClass == null)
		{
			return;
		}
		m_pkBTJavaClass.CallStatic("StopSearchingRemoteDevice");
	}
	
	public int GetDeviceCount()
	{
		int iRet = 0;
		if(m_pkBTJavaClass == null)
		{
			return 0;
		}
		iRet = m_pkBTJavaClass.CallStatic<int>("GetRemoteDeviceCount");
		return iRet;
	}
	
	public string GetDeviceName(int iIndex)
	{
		string szName = string.Empty;
		if(m_pkBTJavaClass == null)
		{
			return string.Empty;
		}
		szName = m_pkBTJavaClass.CallStatic<string>("GetRemoteDevice", iIndex);
		return szName;
	}
	
	public string GetDeviceAddress(int iIndex)
	{
		string szAddress = string.Empty;
		if(m_pkBTJavaClass == null)
		{
			return string.Empty;
		}
		szAddress = m_pkBTJavaClass.CallStatic<string>("GetRemoteDeviceAddress", iIndex);
		return szAddress;
	}
	
	/// <summary>
	/// iIndex is the same index used by GetDeviceName and GetDeviceAddress, below GetDeviceCount.
	/// Only a successful call sets eConnected.
	/// </summary>
	public bool Connect(int iIndex)
	{
		bool bRet = true;
		if(m_pkBTJavaClass == null)
		{
			return false;
		}
		bRet = m_pkBTJavaClass.CallStatic<bool>("ConnectRemoteDevice", iIndex);
		if(bRet)
		{
			m_eState = EState.eConnected;
		}
		return bRet;
	}
	
	public void Disconnect()
	{
		if(m_pkBTJavaClass == null)
		{
			return;
		}
		m_pkBTJavaClass.CallStatic("DisconnectRemoteDevice");
	}
	
	public bool IsConnected()
	{
		bool bRet = true;
		if(m_pkBTJavaClass == null)
		{
			return false;
		}
		bRet = m_pkBTJavaClass.CallStatic<bool>("IsConnected");
		return bRet;
	}
	
	public bool IsAlive()
	{
		if(m_pkBTJavaClass == null)
		{
			return false;
		}
		return m_pkBTJavaClass.CallStatic<bool>("IsAlive");
	}
	
	public void ClearAllEvent()
	{
		if(m_pkBTJavaClass == null)
		{
			return;
		}
		m_pkBTJavaClass.CallStatic("ClearAllEvent");
	}
	
	/// <summary>
	/// The Java event is copied field by field into the shared m_pkSensorEvent, and its local
	/// reference is deleted only after all four fields are read, so no Java object is held between
	/// calls.
	/// </summary>
	public SensorEvent GetEvent(int iGroup)
	{
		m_args[0].i = iGroup;
		IntPtr pkSensorEvent = AndroidJNI.CallStaticObjectMethod(m_pkBTJavaClassID, m_outputSensorMethodID, m_args);
		m_pkSensorEvent.m_eEventID = AndroidJNI.GetIntField(pkSensorEvent, m_eEventIDFieldID);
		m_pkSensorEvent.m_eSensorID = AndroidJNI.GetIntField(pkSensorEvent, m_eSensorIDFieldID);
		m_pkSensorEvent.m_iValue = AndroidJNI.GetIntField(pkSensorEvent, m_iValueFieldID);
		m_pkSensorEvent.m_fValue = AndroidJNI.GetFloatField(pkSensorEvent, m_fValueFieldID);
		AndroidJNI.DeleteLocalRef(pkSensorEvent);
		return m_pkSensorEvent;
	}
	
	public int GetEventCount()
	{
		if(m_pkBTJavaClass == null)
		{
			return 0;
		}
		return m_pkBTJavaClass.CallStatic<int>("GetEventCount");
	}

  	/// <summary>
  	/// True when Awake obtained a non-zero method ID for GetTurnValue.
  	/// </summary>
  	public bool HasGetTurnMethod()
  	{
		if(m_getTurnValueMethodID != IntPtr.Zero)
  		{
  			return true;
  		}
  		return false;
  	}
  	
  	public int GetTurnValue()
	{
		int iValue = 0;
		iValue = AndroidJNI.CallStaticIntMethod(m_pkBTJavaClassID, m_getTurnValueMethodID, m_emptyArgs);
		return iValue;
	}
  	
  	public int GetSpeedValue()
	{
		int iValue = 0;
		iValue = AndroidJNI.CallStaticIntMethod(m_pkBTJavaClassID, m_getSpeedValueMethodID, m_emptyArgs);
		return iValue;
	}

	public bool HadConnectedDevice()
	{
		if(m_pkBTJavaClass == null)
		{
			return false;
		}
		string szDeviceAddr = m_pkBTJavaClass.CallStatic<string>("GetLastConnectedDeviceAddr");
		if(string.Empty != szDeviceAddr)
		{
			return true;
		}
		return false;
	}
	
	public string GetConnectedDeviceAddr()
	{
		if(m_pkBTJavaClass == null)
		{
			return string.Empty;
		}
		return m_pkBTJavaClass.CallStatic<string>("GetLastConnectedDeviceAddr");
	}
	
	/// <summary>
	/// Connects to the last connected address without a new search and, like Connect, sets
	/// eConnected only on success.
	/// </summary>
	public bool ReconnectDevice()
	{
		if(m_pkBTJavaClass == null)
		{
			return false;
		}
		string szDeviceAddr = m_pkBTJavaClass.CallStatic<string>("GetLastConnectedDeviceAddr");
		bool bRet = m_pkBTJavaClass.CallStatic<bool>("ConnectRemoteDeviceByAddr", szDeviceAddr);
		if(bRet)
		{
			m_eState = EState.eConnected;
		}
		return bRet;
	}
}
