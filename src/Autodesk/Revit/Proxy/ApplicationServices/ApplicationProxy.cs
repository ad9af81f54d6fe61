namespace Autodesk.Revit.Proxy.ApplicationServices;

/// <summary>
/// Proxy over the host's application.
/// </summary>
internal class ApplicationProxy
{
}
