/// <summary>
/// Base of the creators that bridge an interface to its implementations.
/// </summary>
internal abstract class InterfaceBridgeCreator
{
}
