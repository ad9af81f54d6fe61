// Stand-in for the C++ runtime and standard library behind Module1's host calls: the allocator
// (operator new and delete, the library's allocate and deallocate), the library's length error,
// atomic add, exception_ptr release, and the ordered tree (std::map) node lookups and
// destructors. A small working replacement: blocks come from NativeMemory and are tracked so
// that the host's part can tell whether one is still allocated, and its size.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

internal unsafe partial class Module1
{
	private static readonly Dictionary<nint, ulong> s_liveBlocks = new Dictionary<nint, ulong>();

	internal static void* @new(ulong size)
	{
		void* block = NativeMemory.Alloc((nuint)size);
		lock (s_liveBlocks)
		{
			s_liveBlocks[(nint)block] = size;
		}
		return block;
	}

	internal static void delete(void* block)
	{
		if (block == null)
		{
			return;
		}
		lock (s_liveBlocks)
		{
			s_liveBlocks.Remove((nint)block);
		}
		NativeMemory.Free(block);
	}

	internal static void delete(void* block, ulong size)
	{
		delete(block);
	}

	/// <summary>
	/// Deletes the block a slot points to and leaves the slot empty.
	/// </summary>
	private static void ReleaseHeld(void** slot)
	{
		delete(*slot);
		*slot = null;
	}

	/// <summary>
	/// The size a block from @new was allocated with, or null once it is freed.
	/// </summary>
	internal static ulong? AllocatedSize(void* block)
	{
		lock (s_liveBlocks)
		{
			return s_liveBlocks.TryGetValue((nint)block, out ulong size) ? size : null;
		}
	}

	internal static void* _Allocate(ulong size)
	{
		return @new(size);
	}

	internal static void _Deallocate(void* block, ulong size)
	{
		delete(block, size);
	}

	/// <summary>
	/// The library's error for a length that can't be allocated; never returns.
	/// </summary>
	internal static void _Throw_bad_array_new_length()
	{
		throw new OutOfMemoryException("bad array new length");
	}

	/// <summary>
	/// Atomic add to a 32-bit count; returns the count before the add.
	/// </summary>
	internal static uint fetch_add(std.atomic_uint* count, uint value, std.memory_order order)
	{
		return (uint)Interlocked.Add(ref *(int*)count, (int)value) - value;
	}

	/// <summary>
	/// An exception_ptr holds the exception object in its first 8 bytes and the block that keeps
	/// it in its second; release frees the object and leaves both empty.
	/// </summary>
	internal static void __ExceptionPtrDestroy(void* exception)
	{
		delete(*(void**)exception);
		((long*)exception)[0] = 0L;
		((long*)exception)[1] = 0L;
	}

	// Tree nodes: left at 0, parent at 8, right at 16, colour at 24, is-head at 25, value at 32.
	// The head's parent is the root, and every missing child links to the head.

	internal static std.ElementPtr* FindElementNode(Wrapper* container, long head, ElementId* id)
	{
		return (std.ElementPtr*)FindTreeNode(head, id, &CompareElementIds);
	}

	internal static std.NodePtr* FindStringPairNode(NodeAllocator* container, long head, std.NodePayload* key)
	{
		return (std.NodePtr*)FindTreeNode(head, key, &CompareFirstStrings);
	}

	/// <summary>
	/// Builds a pair of strings at a node's value, each a copy of the one given.
	/// </summary>
	internal static void ConstructStringPair(NodeAllocator* allocator, std.NodePayload* location, AString* first, AString* second)
	{
		((char**)location)[0] = NewText(new string(*(char**)first));
		((char**)location)[1] = NewText(new string(*(char**)second));
	}

	/// <summary>
	/// A node holder's destructor: frees the node it still holds.
	/// </summary>
	internal static void DestroyNodeHolder(std.NodeHolder* holder)
	{
		ReleaseHeld((void**)holder);
	}

	/// <summary>
	/// A tree's destructor: frees its nodes and its head.
	/// </summary>
	internal static void DestroyTree(std.SourceSlot* container)
	{
		long head = *(long*)container;
		if (head != 0L)
		{
			FreeSubtree(*(long*)(head + 8));
			delete((void*)head);
		}
		*(long*)container = 0L;
	}

	private static void FreeSubtree(long node)
	{
		if (*(byte*)(node + 25) == 0)
		{
			FreeSubtree(*(long*)node);
			FreeSubtree(*(long*)(node + 16));
			delete((void*)node);
		}
	}

	/// <summary>
	/// The node whose key equals key, or the head when there is none.
	/// </summary>
	private static long FindTreeNode(long head, void* key, delegate*<void*, void*, int> compare)
	{
		long result = head;
		long node = *(long*)(head + 8);
		while (*(byte*)(node + 25) == 0)
		{
			if (compare((void*)(node + 32), key) < 0)
			{
				node = *(long*)(node + 16);
			}
			else
			{
				result = node;
				node = *(long*)node;
			}
		}
		if (result != head && compare((void*)(result + 32), key) > 0)
		{
			result = head;
		}
		return result;
	}

	private static int CompareElementIds(void* left, void* right)
	{
		return (*(long*)left).CompareTo(*(long*)right);
	}

	private static int CompareFirstStrings(void* left, void* right)
	{
		return string.CompareOrdinal(new string(*(char**)left), new string(*(char**)right));
	}
}
