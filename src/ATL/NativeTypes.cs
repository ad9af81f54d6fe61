/*
 * Opaque ATL types sized to match their native layouts. Each struct declares no fields, and
 * NativeCppClass with a sequential layout of fixed Size makes sizeof report the native byte count.
 * Pointers to these types can therefore be allocated, offset and passed on without managed code
 * reading any member.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct BstrWrapper { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct CAtlReleaseManagedClassFactories { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CAtlStringMgr { }

	/// <summary>
	/// Forty bytes, the same as _RTL_CRITICAL_SECTION in the global namespace.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct CComCriticalSection { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct CComVariant { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CFileTimeSpan { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CHandle { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CNilStringData { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IAtlStringMgr { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringBase { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringHolder { }

	namespace ATLImplementationDetails
	{
		/// <summary>
		/// Size 1 gives a type with no data the smallest size a struct can take.
		/// </summary>
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 1)]
		internal struct CAtlStringMgrStaticInitializer { }
	}
}
