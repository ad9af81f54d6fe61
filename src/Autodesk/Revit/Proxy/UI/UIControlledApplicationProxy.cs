/*
 * Wraps a UI application proxy for add-in start-up and records whether the add-in is being loaded
 * late. The flag starts false and changes only through setIsLateAddinLoading.
 * ControlledApplication builds a fresh wrapper around the wrapped application's Application on
 * every read, while getUIApplication returns the stored proxy itself.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.ApplicationServices;

namespace Autodesk.Revit.Proxy.UI;

internal class UIControlledApplicationProxy
{
	private UIApplicationProxy m_application;

	private bool m_isLateLoadOfAddin;

	[DebuggerHidden]
	[DebuggerStepThrough]
	internal UIControlledApplicationProxy(UIApplicationProxy app)
	{
		m_application = app;
		// The late-load flag stays false unless setIsLateAddinLoading is called after
		// construction.
		m_isLateLoadOfAddin = false;
	}

	[DebuggerStepThrough]
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal void setIsLateAddinLoading([MarshalAs(UnmanagedType.U1)] bool value)
	{
		m_isLateLoadOfAddin = value;
	}

	internal ControlledApplicationProxy ControlledApplication
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// A new wrapper is created per access, so two reads return different instances rather
			// than a shared one.
			ControlledApplicationProxy result = new ControlledApplicationProxy(m_application.Application);
			GC.KeepAlive(this);
			return result;
		}
	}

	internal bool IsLateAddinLoading
	{
		[DebuggerStepThrough]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return m_isLateLoadOfAddin;
		}
	}

	[DebuggerStepThrough]
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal UIApplicationProxy getUIApplication()
	{
		return m_application;
	}
}
