// Stand-in for UnityEngine's jvalue (engine not available here): one JNI argument slot, its fields
// sharing the same memory as in JNI.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
#pragma warning disable CS8981 // Unity's own lower-case name
	[StructLayout(LayoutKind.Explicit)]
	public struct jvalue
	{
		[FieldOffset(0)] public bool z;
		[FieldOffset(0)] public int i;
		[FieldOffset(0)] public IntPtr l;
	}
}
