using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.UI.Events;

internal partial class CanExecuteEventArgsProxy : CommandEventArgsProxy
{
	[DebuggerHidden]
	[DebuggerStepThrough]
	internal unsafe CanExecuteEventArgsProxy(global::CanExecuteEventArgs* pNativeArgs)
		: base((global::CommandEventArgs*)pNativeArgs)
	{
	}

	private unsafe global::CanExecuteEventArgs* getEventArgs()
	{
		return (global::CanExecuteEventArgs*)m_pNativeArgs;
	}

	/// <summary>
	/// Each accessor keeps this object alive until the native call returns, so the native arguments
	/// cannot be finalized mid-call.
	/// </summary>
	public unsafe bool CanExecute
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = global::Module1.kpr(getEventArgs());
			GC.KeepAlive(this);
			return result;
		}
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.kps(getEventArgs(), value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Reads and writes the checked state on the native arguments, with the same keep-alive rule as
	/// CanExecute.
	/// </summary>
	public unsafe bool IsChecked
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = global::Module1.kpt(getEventArgs());
			GC.KeepAlive(this);
			return result;
		}
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.kpu(getEventArgs(), value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Internal only, not exposed to add-ins; follows the same keep-alive pattern.
	/// </summary>
	internal unsafe bool IsAllowedInEditMode
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = global::Module1.kpv(getEventArgs());
			GC.KeepAlive(this);
			return result;
		}
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.kpw(getEventArgs(), value);
			GC.KeepAlive(this);
		}
	}
}
