/*
 * Manages a shared lock object held through a GCHandle stored as a native pointer, with a
 * reference count deciding when it is created and freed. BeginLockScope and EndLockScope wrap
 * AddLockReference and ReleaseLockReference; TryEnterLock and TryExitLock take or release the
 * monitor only when an object exists. The atexit initialisers open a lock scope and, on success,
 * allocate an encoded exit table.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// Allocates a GCHandle with no target, writes its IntPtr into the first eight bytes of the
	/// buffer, and returns that buffer.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static NativeHandleBuffer* AllocHandle(NativeHandleBuffer* h)
	{
		*(long*)h = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return h;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		// A null LockHandle means no handle exists; otherwise the stored pointer is turned back
		// into a GCHandle and returned boxed.
		if (LockHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(LockHandle));
		}
		return null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		// The pointer is cleared before AllocLockHandle runs, so the old value is not kept once the
		// new object is handed over.
		LockHandle = null;
		AllocLockHandle(value);
	}

	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool HasLockObject()
	{
		return GetLockTarget() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void AddLockReference()
	{
		// With no object, a new one is made and the count reset, so the increment below yields 1.
		if (!HasLockObject())
		{
			SetLockObject(new object());
			LockReferenceCount = 0;
		}
		LockReferenceCount++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLockReference()
	{
		// When the count drops to zero FreeLockHandle runs; an unmatched release drives the count
		// below zero and FreeLockHandle is not reached.
		LockReferenceCount--;
		if (LockReferenceCount == 0)
		{
			FreeLockHandle();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterMonitor()
	{
		// Monitor.Enter throws if GetLockTarget returns null, so callers should check HasLockObject
		// first as TryEnterLock does.
		Monitor.Enter(GetLockTarget());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitMonitor()
	{
		Monitor.Exit(GetLockTarget());
	}

	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool TryEnterLock()
	{
		if (HasLockObject())
		{
			EnterMonitor();
			return true;
		}
		return false;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	[SecurityCritical]
	internal static bool TryExitLock()
	{
		if (HasLockObject())
		{
			ExitMonitor();
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static bool BeginLockScope()
	{
		AddLockReference();
		// The reference is counted whatever this returns, so each call needs a matching
		// EndLockScope.
		return HasLockObject();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EndLockScope()
	{
		ReleaseLockReference();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (BeginLockScope())
		{
			// 256 bytes hold 32 eight-byte entries, matching __exit_list_size; equal begin and end
			// mean an empty list.
			__onexitbegin_m = (delegate*<void>*)EncodePointer((void*)Marshal.AllocHGlobal(256));
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32uL;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		if (BeginLockScope())
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer((void*)Marshal.AllocHGlobal(256));
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		// Returns 1 even when no table was allocated, unlike _initatexit_m.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		// The argument carries a metadata token, not an address; it is narrowed to int and
		// resolved against this module to get the entry point.
		RuntimeMethodHandle method = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken);
		return (delegate*<void*>)method.GetFunctionPointer();
	}
}
