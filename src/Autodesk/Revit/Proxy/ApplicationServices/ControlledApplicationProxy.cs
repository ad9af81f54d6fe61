namespace Autodesk.Revit.Proxy.ApplicationServices;

/// <summary>
/// The application as an add-in sees it at start-up.
/// </summary>
internal class ControlledApplicationProxy
{
	private ApplicationProxy m_application;

	internal ControlledApplicationProxy(ApplicationProxy app)
	{
		m_application = app;
	}

	internal ApplicationProxy getApplication()
	{
		return m_application;
	}
}
