/*
 * Wraps a native executed-command event argument pointer, reinterpreting it as the command event
 * base type for the base constructor.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Proxy.UI.Events;

internal class ExecutedEventArgsProxy : CommandEventArgsProxy
{
	[DebuggerHidden]
	[DebuggerStepThrough]
	internal unsafe ExecutedEventArgsProxy(global::ExecutedEventArgs* pNativeArgs)
		: base((global::CommandEventArgs*)pNativeArgs)
	{
	}
}
