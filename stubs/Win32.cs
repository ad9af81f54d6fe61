// Stand-in for the Win32 calls behind Module1: pointer encoding (EncodePointer, DecodePointer,
// an XOR with a per-process secret and a rotation), critical sections
// (InitializeCriticalSectionEx and DeleteCriticalSection) and GetLastError.
using System;
using System.Numerics;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	private static readonly ulong s_pointerCookie = (ulong)Random.Shared.NextInt64() | 1ul;

	internal static void* EncodePointer(void* pointer)
	{
		return (void*)BitOperations.RotateRight((ulong)pointer ^ s_pointerCookie, (int)(s_pointerCookie & 63ul));
	}

	internal static void* DecodePointer(void* pointer)
	{
		return (void*)(BitOperations.RotateLeft((ulong)pointer, (int)(s_pointerCookie & 63ul)) ^ s_pointerCookie);
	}

	/// <summary>
	/// Sets the section up over a managed monitor object; nonzero on success.
	/// </summary>
	internal static int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags)
	{
		*(nint*)section = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
		return 1;
	}

	internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section)
	{
		GCHandle.FromIntPtr(*(nint*)section).Free();
		*(nint*)section = 0;
	}

	internal static uint GetLastError()
	{
		return (uint)Marshal.GetLastSystemError();
	}
}
