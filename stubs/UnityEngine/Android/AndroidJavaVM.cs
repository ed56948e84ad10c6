// Stand-in for the Java VM behind UnityEngine's JNI calls (no Android here): a table of handles for
// classes, methods, fields and objects, and calls dispatched to the stand-in Java classes that
// AndroidStubs.JavaRegistry holds by Java name. A class the registry lacks is one the device lacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using AndroidStubs;

namespace UnityEngine
{
	internal static class AndroidJavaVM
	{
		private class ClassRef
		{
			public Type m_kType;
		}

		private class MethodRef
		{
			public MethodBase m_kMethod;
			public string[] m_arParams;
		}

		private class FieldRef
		{
			public FieldInfo m_kField;
		}

		private static readonly Dictionary<IntPtr, object> m_dicHandles = new Dictionary<IntPtr, object>();
		private static long m_lNextHandle = 0;

		static AndroidJavaVM()
		{
			if(JavaRegistry.Log == null)
			{
				JavaRegistry.Log = szLine => Debug.Log(szLine);
			}
		}

		#region Handles
		/// <summary>
		/// A new handle for o; IntPtr.Zero for null, as JNI's null reference.
		/// </summary>
		public static IntPtr Add(object o)
		{
			if(o == null)
			{
				return IntPtr.Zero;
			}
			IntPtr pHandle = new IntPtr(++m_lNextHandle);
			m_dicHandles[pHandle] = o;
			return pHandle;
		}

		public static object Get(IntPtr pHandle)
		{
			object o;
			m_dicHandles.TryGetValue(pHandle, out o);
			return o;
		}

		/// <summary>
		/// Deletes a reference. A method or field ID is no reference: JNI leaves it and warns.
		/// </summary>
		public static void Remove(IntPtr pHandle)
		{
			object o = Get(pHandle);
			if(o is MethodRef || o is FieldRef)
			{
				Debug.LogWarning("JNI WARNING: DeleteRef(" + pHandle + ") failed to find entry");
				return;
			}
			m_dicHandles.Remove(pHandle);
		}
		#endregion

		#region Lookups
		public static Type FindType(string szName)
		{
			return JavaRegistry.Find(szName);
		}

		public static IntPtr NewClassRef(Type kType)
		{
			if(kType == null)
			{
				return IntPtr.Zero;
			}
			ClassRef kRef = new ClassRef();
			kRef.m_kType = kType;
			return Add(kRef);
		}

		/// <summary>
		/// The method (or "&lt;init&gt;" constructor) of the class whose name and JNI signature match
		/// exactly, or IntPtr.Zero as JNI's GetMethodID finds nothing.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr pClass, string szName, string szSig, bool bStatic)
		{
			ClassRef kClass = Get(pClass) as ClassRef;
			if(kClass == null)
			{
				return IntPtr.Zero;
			}
			string szReturn;
			string[] arParams = ParseSignature(szSig, out szReturn);
			MethodBase kMethod = FindMethod(kClass.m_kType, szName, arParams, szReturn, bStatic);
			if(kMethod == null)
			{
				return IntPtr.Zero;
			}
			MethodRef kRef = new MethodRef();
			kRef.m_kMethod = kMethod;
			kRef.m_arParams = arParams;
			return Add(kRef);
		}

		public static IntPtr GetFieldID(IntPtr pClass, string szName, string szSig)
		{
			ClassRef kClass = Get(pClass) as ClassRef;
			if(kClass == null)
			{
				return IntPtr.Zero;
			}
			FieldInfo kField = kClass.m_kType.GetField(szName, BindingFlags.Public | BindingFlags.Instance);
			if(kField == null || !Matches(szSig, kField.FieldType))
			{
				return IntPtr.Zero;
			}
			FieldRef kRef = new FieldRef();
			kRef.m_kField = kField;
			return Add(kRef);
		}

		public static MethodBase FindMethod(Type kType, string szName, string[] arParams, string szReturn, bool bStatic)
		{
			if(szName == "<init>")
			{
				if(bStatic || szReturn != "V")
				{
					return null;
				}
				foreach(ConstructorInfo kCtor in kType.GetConstructors())
				{
					if(ParamsMatch(kCtor, arParams))
					{
						return kCtor;
					}
				}
				return null;
			}
			BindingFlags eFlags = BindingFlags.Public | BindingFlags.DeclaredOnly | (bStatic ? BindingFlags.Static : BindingFlags.Instance);
			foreach(MethodInfo kMethod in kType.GetMethods(eFlags))
			{
				if(kMethod.Name == szName && ParamsMatch(kMethod, arParams) && Matches(szReturn, kMethod.ReturnType))
				{
					return kMethod;
				}
			}
			return null;
		}
		#endregion

		#region Calls
		/// <summary>
		/// Calls a method ID on the object (instance) or its class (static) with JNI arguments.
		/// A zero or stale ID does nothing and gives null; an instance call on a null object aborts
		/// the app in JNI, and throws here.
		/// </summary>
		public static object Call(IntPtr pObject, IntPtr pMethod, jvalue[] arArgs, bool bStatic)
		{
			if(!bStatic && Get(pObject) == null)
			{
				throw new InvalidOperationException("JNI DETECTED ERROR IN APPLICATION: instance method called on a null object");
			}
			MethodRef kRef = Get(pMethod) as MethodRef;
			if(kRef == null || kRef.m_kMethod.IsStatic != bStatic)
			{
				return null;
			}
			object kTarget = null;
			if(!bStatic)
			{
				kTarget = Get(pObject);
				if(!kRef.m_kMethod.DeclaringType.IsInstanceOfType(kTarget))
				{
					return null;
				}
			}
			return kRef.m_kMethod.Invoke(kTarget, BindingFlags.DoNotWrapExceptions, null, ToObjects(kRef.m_arParams, arArgs), null);
		}

		public static object NewObject(IntPtr pClass, IntPtr pConstructor, jvalue[] arArgs)
		{
			ClassRef kClass = Get(pClass) as ClassRef;
			MethodRef kRef = Get(pConstructor) as MethodRef;
			ConstructorInfo kCtor = kRef == null ? null : kRef.m_kMethod as ConstructorInfo;
			if(kClass == null || kCtor == null || kCtor.DeclaringType != kClass.m_kType)
			{
				return null;
			}
			return kCtor.Invoke(BindingFlags.DoNotWrapExceptions, null, ToObjects(kRef.m_arParams, arArgs), null);
		}

		public static object GetField(IntPtr pObject, IntPtr pField)
		{
			FieldRef kRef = Get(pField) as FieldRef;
			object kTarget = Get(pObject);
			if(kRef == null || !kRef.m_kField.DeclaringType.IsInstanceOfType(kTarget))
			{
				return null;
			}
			return kRef.m_kField.GetValue(kTarget);
		}

		/// <summary>
		/// AndroidJavaClass.CallStatic: the static method named szName whose signature is made from
		/// the arguments' types and the wanted return type, as Unity builds it.
		/// </summary>
		public static object CallStatic(Type kType, string szName, Type kReturn, object[] arArgs)
		{
			string[] arParams = new string[arArgs.Length];
			for(int i = 0; i < arArgs.Length; i++)
			{
				arParams[i] = arArgs[i] == null ? null : TypeToken(arArgs[i].GetType());
			}
			string szReturn = TypeToken(kReturn);
			MethodBase kMethod = FindMethod(kType, szName, arParams, szReturn, true);
			if(kMethod == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + szName + " in " + JavaRegistry.NameOf(kType));
			}
			return kMethod.Invoke(null, BindingFlags.DoNotWrapExceptions, null, arArgs, null);
		}

		private static object[] ToObjects(string[] arParams, jvalue[] arArgs)
		{
			object[] arObjects = new object[arParams.Length];
			for(int i = 0; i < arParams.Length; i++)
			{
				switch(arParams[i])
				{
					case "Z":
						arObjects[i] = arArgs[i].z;
						break;
					case "I":
						arObjects[i] = arArgs[i].i;
						break;
					default:
						arObjects[i] = Get(arArgs[i].l);
						break;
				}
			}
			return arObjects;
		}
		#endregion

		#region Signatures
		/// <summary>
		/// Splits "(Ljava/lang/String;I)V" into its parameter tokens and return token.
		/// </summary>
		private static string[] ParseSignature(string szSig, out string szReturn)
		{
			List<string> listParams = new List<string>();
			int iEnd = szSig.IndexOf(')');
			int iPos = 1;
			while(iPos < iEnd)
			{
				int iStart = iPos;
				while(szSig[iPos] == '[')
				{
					iPos++;
				}
				if(szSig[iPos] == 'L')
				{
					iPos = szSig.IndexOf(';', iPos);
				}
				iPos++;
				listParams.Add(szSig.Substring(iStart, iPos - iStart));
			}
			szReturn = szSig.Substring(iEnd + 1);
			return listParams.ToArray();
		}

		private static bool ParamsMatch(MethodBase kMethod, string[] arParams)
		{
			ParameterInfo[] arInfos = kMethod.GetParameters();
			if(arInfos.Length != arParams.Length)
			{
				return false;
			}
			for(int i = 0; i < arInfos.Length; i++)
			{
				if(!Matches(arParams[i], arInfos[i].ParameterType))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Does a JNI type token fit a stand-in's C# type. A null token is a null argument (any
		/// object); a C# object stands for a Java class the stand-in does not model.
		/// </summary>
		private static bool Matches(string szToken, Type kType)
		{
			if(kType == typeof(object))
			{
				return szToken == null || szToken.StartsWith("L") || szToken.StartsWith("[");
			}
			if(szToken == null)
			{
				return !kType.IsValueType;
			}
			return szToken == TypeToken(kType);
		}

		private static string TypeToken(Type kType)
		{
			if(kType == typeof(void)) return "V";
			if(kType == typeof(bool)) return "Z";
			if(kType == typeof(int)) return "I";
			if(kType == typeof(long)) return "J";
			if(kType == typeof(float)) return "F";
			if(kType == typeof(double)) return "D";
			if(kType == typeof(string)) return "Ljava/lang/String;";
			string szName = JavaRegistry.NameOf(kType);
			if(szName != null)
			{
				return "L" + szName + ";";
			}
			return "Ljava/lang/Object;";
		}
		#endregion
	}
}
