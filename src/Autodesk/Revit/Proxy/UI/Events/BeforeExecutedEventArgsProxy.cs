/*
 * Wraps a native before-executed command event argument pointer, reinterpreting it as the command
 * event base type for the base constructor.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.UI.Events;

internal class BeforeExecutedEventArgsProxy : CommandEventArgsProxy
{
	[DebuggerHidden]
	[DebuggerStepThrough]
	internal unsafe BeforeExecutedEventArgsProxy(global::BeforeExecutedEventArgs* pNativeArgs)
		: base((global::CommandEventArgs*)pNativeArgs)
	{
	}
}
