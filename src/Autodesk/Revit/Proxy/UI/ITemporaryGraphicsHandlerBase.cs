namespace Autodesk.Revit.Proxy.UI;

/// <summary>
/// The temporary graphics handler interface; its bridge creator is registered under this type.
/// </summary>
internal interface ITemporaryGraphicsHandlerBase
{
}
