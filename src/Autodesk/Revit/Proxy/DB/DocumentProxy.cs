namespace Autodesk.Revit.Proxy.DB;

/// <summary>
/// Proxy over a native document.
/// </summary>
internal class DocumentProxy
{
	private unsafe global::Document* m_pDocument;

	internal unsafe DocumentProxy(global::Document* pDocument)
	{
		m_pDocument = pDocument;
	}

	internal unsafe global::Document* getNativeObjectAsDocument()
	{
		return m_pDocument;
	}
}
