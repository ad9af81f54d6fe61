using Autodesk.Revit.Proxy.ApplicationServices;

namespace Autodesk.Revit.Proxy.UI;

/// <summary>
/// Proxy over the host's UI application.
/// </summary>
internal class UIApplicationProxy
{
	private ApplicationProxy m_application;

	internal UIApplicationProxy(ApplicationProxy app)
	{
		m_application = app;
	}

	internal ApplicationProxy Application
	{
		get
		{
			return m_application;
		}
	}
}
