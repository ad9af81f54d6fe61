using System;
using System.Collections.Generic;

/// <summary>
/// Maps an interface type to its bridge creator; a later add for the same type replaces the
/// creator.
/// </summary>
internal static class MapOfBridgeCreators
{
	private static readonly Dictionary<Type, InterfaceBridgeCreator> s_creators = new Dictionary<Type, InterfaceBridgeCreator>();

	internal static void @add(Type interfaceType, InterfaceBridgeCreator creator)
	{
		lock (s_creators)
		{
			s_creators[interfaceType] = creator;
		}
	}

	internal static InterfaceBridgeCreator find(Type interfaceType)
	{
		lock (s_creators)
		{
			return s_creators.TryGetValue(interfaceType, out InterfaceBridgeCreator creator) ? creator : null;
		}
	}
}
