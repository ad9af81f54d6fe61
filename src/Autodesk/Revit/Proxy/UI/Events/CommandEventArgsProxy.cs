/*
 * Base proxy for command event arguments that forwards the native pointer upward and exposes the
 * operation document as ActiveDocument.
 */
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Events;

namespace Autodesk.Revit.Proxy.UI.Events;

internal partial class CommandEventArgsProxy : RevitEventArgsProxy
{
	internal unsafe CommandEventArgsProxy(global::CommandEventArgs* pNativeArgs)
		: base(pNativeArgs)
	{
	}

	public DocumentProxy ActiveDocument
	{
		get
		{
			return base.documentForOperation;
		}
	}
}
