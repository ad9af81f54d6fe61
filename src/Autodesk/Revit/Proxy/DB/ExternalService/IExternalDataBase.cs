namespace Autodesk.Revit.Proxy.DB.ExternalService;

/// <summary>
/// Data handed to an external server; reports whether its native object still exists.
/// </summary>
internal interface IExternalDataBase
{
	bool IsValidObject { get; }
}
