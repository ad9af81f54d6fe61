#pragma warning disable CS8981 // the native type names are the module's own

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct _RTL_CRITICAL_SECTION { }

/// <summary>
/// Eight bytes, exactly one pointer: Host.StartApplication allocates sizeof(Application) and stores
/// a new DiscardedObjectsHospice block in those bytes, and StopApplication frees that block before
/// the application itself.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct Application { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ApplicationException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AString { }

/// <summary>
/// Command event arguments take 16 bytes; Host.NewEventArgs zeroes them and writes the Document
/// pointer into the first eight, so the later bytes start false or zero.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct BeforeExecutedEventArgs { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CanExecuteEventArgs { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CDumpContext { }

/// <summary>
/// Like the other exception types here, an opaque eight-byte object with no fields.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralFileCommunicationException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelAccessDeniedException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelAlreadyExistsException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelContentionException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelHasNewVersionException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIncompatibleException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIncompatibleMergeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIncompatibleOverwrittenException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIncompatibleRelinquishException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIncompatibleRollbackException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIncompatibleSTCWithoutSaveException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelIsOldVersionException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelMissingException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelVersionArchivedException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelVersionArchivedOnCheckoutElementsException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralModelVersionArchivedOnCheckoutWorksetsException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CheckoutElementsRequestTooLargeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CommandEventArgs { }

/// <summary>
/// Allocated by Host.StartApplication and held through the Application's first pointer;
/// StopApplication calls Module1.EmptyHospice before deleting it.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct DiscardedObjectsHospice { }

/// <summary>
/// Host.NewDocument allocates and zeroes sizeof(Document), eight bytes; proxies keep the pointer
/// itself, and the host part checks identity by comparing pointers.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct Document { }

/// <summary>
/// CompareElementIds orders ElementId keys by reading their first eight bytes as a signed long, so
/// ids 3 and 10 compare as 3 &lt; 10.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ElementId { }

/// <summary>
/// Same 16-byte layout as the other event arguments, with the document pointer first, as
/// Host.NewEventArgs writes it.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ExecutedEventArgs { }

/// <summary>
/// One byte with no data, the least a struct can take.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct FieldLocation { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBoxView { }

/// <summary>
/// The largest opaque type in this file, at 64 bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct NativeCppObject { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeHandleBuffer { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeWeakTarget { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NodeAllocator { }

/// <summary>
/// OnDetachedField nests its concept type; both are eight bytes and neither declares fields.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct OnDetachedField
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct OnDetachedFieldConcept { }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct OutdatedDirectlyOpenedCentralException { }

/// <summary>
/// Four bytes, the width of a 32-bit count, as with ReferenceCount and ThreadSafeReferenceCount.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct PrivateReferenceCount { }

/// <summary>
/// Module1.validateManagedInstance throws InvalidObjectExceptionProxy when a ProxyHandle pointer is
/// null.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProxyHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProxyLink { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ProxyObject { }

/// <summary>
/// Size 1 is the smallest a struct may have; the type carries no data.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct ProxyObjectTag { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RefCounted { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ReferenceableClass
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ProxyHolder { }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ReferenceCount { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerCollaborationNotAvailableNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerCommunicationNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerInternalNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerLowDiskSpaceNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerModelAlreadyExistsNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerModelNameBreaksConventionNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerUnauthenticatedUserNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RevitServerUnauthorizedNativeException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ServerModelCorruptedException { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct SizeProvider { }

/// <summary>
/// Twenty-four bytes, the same as ATL.CComVariant.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct tagVARIANT { }

/// <summary>
/// Forty bytes: Host zeroes that many for a new object, and Host.Delete runs
/// Module1.DestroyTemporaryGraphicsCommandData before freeing the block with that size.
/// Module1.validateNativeInstance throws on a null pointer.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct TemporaryGraphicsCommandData { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ThreadSafeReferenceCount { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct Wrapper { }

/// <summary>
/// Values number from 0 in declaration order, from Failure = 0 up to CentralModelHasNewVersion =
/// 15; inserting or moving a member renumbers every later one.
/// </summary>
internal enum Err
{
	Failure,
	ServerCommunication,
	ServerLowDiskSpace,
	ServerUnauthorized,
	ServerUnauthenticatedUser,
	CollaborationNotAvailable,
	ModelAlreadyExists,
	ModelNameBreaksConvention,
	CentralFileCommunication,
	CentralModelAccessDenied,
	CentralModelContention,
	CheckoutRequestTooLarge,
	CentralModelOverwritten,
	CentralModelIsOldVersion,
	CentralModelMissing,
	CentralModelHasNewVersion,
}

namespace e
{
	/// <summary>
	/// A one-byte tag; the same name in namespaces e and m gives two distinct types.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t { }
}

namespace m
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct __clr_placement_new_t { }
}
