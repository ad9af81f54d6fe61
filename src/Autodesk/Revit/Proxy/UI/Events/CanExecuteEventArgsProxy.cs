/*
 * Exposes three boolean flags of a native can-execute command event argument as properties. Each
 * accessor casts the stored base-class pointer back to the can-execute type through getEventArgs,
 * calls the matching Module1 getter or setter, then keeps the proxy reachable until that native
 * call has returned.
 */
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

	/// <summary>
	/// The cast is only valid because the constructor receives a CanExecuteEventArgs pointer; a
	/// pointer of another event type would be misread here.
	/// </summary>
	private unsafe global::CanExecuteEventArgs* getEventArgs()
	{
		return (global::CanExecuteEventArgs*)m_pNativeArgs;
	}

	public unsafe bool CanExecute
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = global::Module1.GetCanExecute(getEventArgs());
			// KeepAlive after the native call stops the proxy from being collected while the raw
			// pointer taken from getEventArgs is still in use.
			GC.KeepAlive(this);
			return result;
		}
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.SetCanExecute(getEventArgs(), value);
			GC.KeepAlive(this);
		}
	}

	public unsafe bool IsChecked
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = global::Module1.GetIsChecked(getEventArgs());
			GC.KeepAlive(this);
			return result;
		}
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.SetIsChecked(getEventArgs(), value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Unlike the two public flags, this one is internal, so only code in the same assembly can
	/// read or change it.
	/// </summary>
	internal unsafe bool IsAllowedInEditMode
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = global::Module1.GetIsAllowedInEditMode(getEventArgs());
			GC.KeepAlive(this);
			return result;
		}
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.SetIsAllowedInEditMode(getEventArgs(), value);
			GC.KeepAlive(this);
		}
	}
}
