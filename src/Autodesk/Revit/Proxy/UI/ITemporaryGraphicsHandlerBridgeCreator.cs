/*
 * Registers a bridge creator for the temporary graphics handler interface: create() builds an
 * instance whose private constructor adds it to the global creator map under
 * ITemporaryGraphicsHandlerBase.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Proxy.UI;

internal class ITemporaryGraphicsHandlerBridgeCreator : global::InterfaceBridgeCreator
{
	/// <summary>
	/// Each create() call overwrites this field with a newly registered instance.
	/// </summary>
	private static ITemporaryGraphicsHandlerBridgeCreator s_bridgeCreator;

	[DebuggerStepThrough]
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void create()
	{
		s_bridgeCreator = new ITemporaryGraphicsHandlerBridgeCreator();
	}

	[DebuggerStepThrough]
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private ITemporaryGraphicsHandlerBridgeCreator()
	{
		global::MapOfBridgeCreators.@add(typeof(ITemporaryGraphicsHandlerBase), this);
	}
}
