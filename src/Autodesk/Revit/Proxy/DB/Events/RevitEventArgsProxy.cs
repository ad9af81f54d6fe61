namespace Autodesk.Revit.Proxy.DB.Events;

/// <summary>
/// Base of the event-argument proxies: holds the native arguments the host raised.
/// </summary>
internal class RevitEventArgsProxy
{
	protected unsafe void* m_pNativeArgs;

	internal unsafe RevitEventArgsProxy(void* pNativeArgs)
	{
		m_pNativeArgs = pNativeArgs;
	}

	/// <summary>
	/// A new proxy over the native document the arguments name.
	/// </summary>
	protected unsafe DocumentProxy documentForOperation
	{
		get
		{
			DocumentProxy result = new DocumentProxy(global::Module1.GetEventDocument(m_pNativeArgs));
			System.GC.KeepAlive(this);
			return result;
		}
	}
}
