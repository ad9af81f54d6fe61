#pragma warning disable CS8981 // the native type names are the module's own

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	/// <summary>
	/// The one-byte types here carry no data; Size 1 is the least a struct takes.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Container_base0 { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Fake_allocator { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Iterator_base0 { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _Iterator_base12 { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _One_then_variadic_args_t { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _Stop_state { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Zero_then_variadic_args_t { }

	/// <summary>
	/// Eight bytes are declared, but Module1.fetch_add uses only the first four as an int. With 5
	/// stored, adding 1 makes Interlocked.Add return 6, and fetch_add returns 6 - 1 = 5, the count
	/// before the add.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct atomic_uint { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct BlockHandle { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ByteAlloc { }

	/// <summary>
	/// Thirty-two bytes, nesting a 16-byte _Bxty; CharBlock has the same shape.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct ByteBlock
	{
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 16)]
		internal struct _Bxty { }
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ByteHolder { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ByteVectorRef { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct CharBlock
	{
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 16)]
		internal struct _Bxty { }
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CharHolder { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CharVectorRef { }

	/// <summary>
	/// FindElementNode returns the matching tree node under this type, or the head when no key
	/// matches.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ElementPtr { }

	/// <summary>
	/// Two eight-byte halves: __ExceptionPtrDestroy frees the object the first half points to and
	/// zeroes both halves.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct exception_ptr { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct HandleSlot { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IntSource { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IterBase { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IterBuilder { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IterView { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IterZeroInit { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ListSource { }

	/// <summary>
	/// DestroyNodeHolder deletes the node pointer in the first eight bytes and sets it to null, so
	/// a second destroy deletes nothing.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NodeHolder { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NodeList { }

	/// <summary>
	/// A node's value at offset 32. ConstructStringPair writes two char pointers there, each to a
	/// fresh copy of the given text, and CompareFirstStrings orders nodes ordinally by the first of
	/// them.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NodePayload { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NodePtr { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NodeRange { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct OwnerPtr { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct OwnerSlot { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct PlainSource { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct PtrVectorRef { }

	/// <summary>
	/// Sixteen bytes as Host.NewTree fills them: the head pointer, then the node count, so a
	/// three-node tree holds its head and 3.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct RawBlock { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct SizeSource { }

	/// <summary>
	/// DestroyTree reads the head from the first eight bytes, frees every node under the root at
	/// head + 8, then frees the head, and zeroes the slot. A zero head skips straight to zeroing.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct SourceSlot { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct stop_token { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringAlloc { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringSource { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ValueRef { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ValueSlot { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct WrapperRef { }

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct WrapperSource { }

	/// <summary>
	/// Numbered 0 to 5 in declaration order, from relaxed = 0 to seq_cst = 5.
	/// </summary>
	internal enum memory_order
	{
		relaxed,
		consume,
		acquire,
		release,
		acq_rel,
		seq_cst
	}
}
