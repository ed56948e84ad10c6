// Stand-in for UnityEngine's AndroidJavaObject, AndroidJavaClass and AndroidJavaException (engine
// and Java VM not available here): a class wrapper whose static calls go to the stand-in Java class
// registered under its name. As in Unity, a class the device lacks throws AndroidJavaException.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal Type m_kType;
		internal IntPtr m_pClass = IntPtr.Zero;

		internal AndroidJavaObject()
		{
		}

		public IntPtr GetRawClass()
		{
			return m_pClass;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidJavaVM.CallStatic(m_kType, methodName, typeof(void), args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object o = AndroidJavaVM.CallStatic(m_kType, methodName, typeof(ReturnType), args);
			return o == null ? default(ReturnType) : (ReturnType)o;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_kType = AndroidJavaVM.FindType(className);
			if(m_kType == null)
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			m_pClass = AndroidJavaVM.NewClassRef(m_kType);
		}
	}

	public sealed class AndroidJavaException : Exception
	{
		internal AndroidJavaException(string message) : base(message)
		{
		}
	}
}
