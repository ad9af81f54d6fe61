namespace Autodesk.Revit.Proxy.Exceptions;

/// <summary>
/// Where an exception was raised: file, line and function.
/// </summary>
internal class FunctionIdProxy
{
	internal string File { get; }

	internal int Line { get; }

	internal string Function { get; }

	internal FunctionIdProxy(string file, int line, string function)
	{
		File = file;
		Line = line;
		Function = function;
	}
}
