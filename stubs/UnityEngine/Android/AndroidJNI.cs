// Stand-in for UnityEngine's AndroidJNI (engine and Java VM not available here): raw JNI calls on
// handles, dispatched by AndroidJavaVM to the stand-in Java classes. A zero ID gives a
// zero/false/null result instead of a crash; an instance call on a null object throws.
using System;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		/// <summary>
		/// No thread is attached; this stub always gives 0, the JNI success code that Unity's call
		/// returns once the current thread is attached to the Java VM.
		/// </summary>
		public static int AttachCurrentThread()
		{
			return 0;
		}

		/// <summary>
		/// A new local reference to the class, or IntPtr.Zero when the device has no such class.
		/// </summary>
		public static IntPtr FindClass(string name)
		{
			return AndroidJavaVM.NewClassRef(AndroidJavaVM.FindType(name));
		}

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
		{
			return AndroidJavaVM.GetMethodID(clazz, name, sig, false);
		}

		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
		{
			return AndroidJavaVM.GetMethodID(clazz, name, sig, true);
		}

		public static IntPtr GetFieldID(IntPtr clazz, string name, string sig)
		{
			return AndroidJavaVM.GetFieldID(clazz, name, sig);
		}

		public static IntPtr NewObject(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			return AndroidJavaVM.Add(AndroidJavaVM.NewObject(clazz, methodID, args));
		}

		public static IntPtr NewStringUTF(string bytes)
		{
			return AndroidJavaVM.Add(bytes);
		}

		public static IntPtr NewGlobalRef(IntPtr obj)
		{
			return AndroidJavaVM.Add(AndroidJavaVM.Get(obj));
		}

		public static void DeleteGlobalRef(IntPtr obj)
		{
			AndroidJavaVM.Remove(obj);
		}

		/// <summary>
		/// Local and global references share one handle table in this stub, so either delete
		/// removes the handle whatever kind it is, unlike JNI, which keeps local and global
		/// references apart.
		/// </summary>
		public static void DeleteLocalRef(IntPtr obj)
		{
			AndroidJavaVM.Remove(obj);
		}

		#region Instance methods
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			AndroidJavaVM.Call(obj, methodID, args, false);
		}

		public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object o = AndroidJavaVM.Call(obj, methodID, args, false);
			return o is int ? (int)o : 0;
		}

		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return AndroidJavaVM.Call(obj, methodID, args, false) as string;
		}

		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return AndroidJavaVM.Add(AndroidJavaVM.Call(obj, methodID, args, false));
		}
		#endregion

		#region Static methods
		public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			AndroidJavaVM.Call(clazz, methodID, args, true);
		}

		public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			object o = AndroidJavaVM.Call(clazz, methodID, args, true);
			return o is bool ? (bool)o : false;
		}

		public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			object o = AndroidJavaVM.Call(clazz, methodID, args, true);
			return o is int ? (int)o : 0;
		}

		public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			return AndroidJavaVM.Add(AndroidJavaVM.Call(clazz, methodID, args, true));
		}
		#endregion

		#region Fields
		public static int GetIntField(IntPtr obj, IntPtr fieldID)
		{
			object o = AndroidJavaVM.GetField(obj, fieldID);
			return o is int ? (int)o : 0;
		}

		public static float GetFloatField(IntPtr obj, IntPtr fieldID)
		{
			object o = AndroidJavaVM.GetField(obj, fieldID);
			return o is float ? (float)o : 0f;
		}

		public static bool GetBooleanField(IntPtr obj, IntPtr fieldID)
		{
			object o = AndroidJavaVM.GetField(obj, fieldID);
			return o is bool ? (bool)o : false;
		}

		public static string GetStringField(IntPtr obj, IntPtr fieldID)
		{
			return AndroidJavaVM.GetField(obj, fieldID) as string;
		}
		#endregion
	}
}
