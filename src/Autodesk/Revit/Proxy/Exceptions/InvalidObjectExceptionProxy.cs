namespace Autodesk.Revit.Proxy.Exceptions;

/// <summary>
/// Thrown when a proxy is used after its native object is gone.
/// </summary>
internal class InvalidObjectExceptionProxy : System.Exception
{
	internal FunctionIdProxy FunctionId { get; }

	internal InvalidObjectExceptionProxy(FunctionIdProxy functionId, string message)
		: base(message)
	{
		FunctionId = functionId;
	}
}
