using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.UI;
using CrtImplementationDetails;

/// <summary>
/// The class whose module GetThisModuleHandle reads.
/// </summary>
internal static class ThisModule
{
}

internal unsafe partial class Module1
{
	/// <summary>
	/// GC handle of the lock object, and the number of lock scopes that hold it.
	/// </summary>
	internal static void* LockHandle;

	internal static int LockReferenceCount;

	/// <summary>
	/// The process exit list: begin and end, both stored encoded, and its capacity.
	/// </summary>
	internal static delegate*<void>* __onexitbegin_m;

	internal static delegate*<void>* __onexitend_m;

	internal static ulong __exit_list_size;

	internal static delegate*<void>* __onexitbegin_app_domain;

	internal static delegate*<void>* __onexitend_app_domain;

	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Runs once as the module loads: sets up both exit lists and the string manager, registers
	/// the cleanups and the bridge creator, and the handler that runs the lists at exit.
	/// </summary>
#pragma warning disable CA2255 // this module is loaded as a library and starts itself
	[ModuleInitializer]
#pragma warning restore CA2255
	internal static void ModuleStart()
	{
		_initatexit_m();
		_initatexit_app_domain();
		InitStringManagerOnce();
		RegisterExitCleanup();
		ITemporaryGraphicsHandlerBridgeCreator.create();
		ModuleUninitializer._ModuleUninitializer.AddHandler(new EventHandler(ModuleExit));
	}

	private static void ModuleExit(object source, EventArgs arguments)
	{
		RunExitList(ref __onexitbegin_m, ref __onexitend_m);
		EndLockScope();
		RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
		EndLockScope();
	}

	/// <summary>
	/// Calls the list's functions last registered first, then frees the list and leaves it empty.
	/// </summary>
	private static void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
	{
		delegate*<void>* first = (delegate*<void>*)DecodePointer(begin);
		delegate*<void>* last = (delegate*<void>*)DecodePointer(end);
		while (last > first)
		{
			last--;
			(*last)();
		}
		Marshal.FreeHGlobal((IntPtr)first);
		begin = (delegate*<void>*)EncodePointer(null);
		end = begin;
	}

	/// <summary>
	/// Appends a function to the process exit list under the lock, doubling the list when it is
	/// full. Returns 0, or -1 when there is no lock.
	/// </summary>
	internal static int _atexit_m(delegate*<void> function)
	{
		int result = -1;
		if (TryEnterLock())
		{
			try
			{
				delegate*<void>* begin = (delegate*<void>*)DecodePointer(__onexitbegin_m);
				ulong count = (ulong)((delegate*<void>*)DecodePointer(__onexitend_m) - begin);
				if (count == __exit_list_size)
				{
					begin = (delegate*<void>*)Marshal.ReAllocHGlobal((IntPtr)begin, (IntPtr)(long)(__exit_list_size * 2 * (ulong)sizeof(void*)));
					__exit_list_size *= 2;
					__onexitbegin_m = (delegate*<void>*)EncodePointer(begin);
				}
				begin[count] = function;
				__onexitend_m = (delegate*<void>*)EncodePointer(begin + count + 1);
				result = 0;
			}
			finally
			{
				TryExitLock();
			}
		}
		return result;
	}

	internal static void AllocLockHandle(object value)
	{
		LockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static object GetLockTarget()
	{
		return GetLockHandle() is GCHandle handle ? handle.Target : null;
	}

	internal static void FreeLockHandle()
	{
		GCHandle.FromIntPtr(new IntPtr(LockHandle)).Free();
		LockHandle = null;
	}

	/// <summary>
	/// Throws when the weak handle is gone.
	/// </summary>
	internal static void validateManagedInstance(ProxyHandle* pHandle)
	{
		if (pHandle == null)
		{
			throw InvalidObject("The object's weak handle has been released.");
		}
	}

	/// <summary>
	/// Throws when the native object was deleted.
	/// </summary>
	internal static void validateNativeInstance(TemporaryGraphicsCommandData* pObject)
	{
		if (pObject == null)
		{
			throw InvalidObject("The native object has been deleted.");
		}
	}

	private static InvalidObjectExceptionProxy InvalidObject(string message, [CallerFilePath] string file = "", [CallerLineNumber] int line = 0, [CallerMemberName] string function = "")
	{
		return new InvalidObjectExceptionProxy(new FunctionIdProxy(file, line, "Module1::" + function), message);
	}
}
