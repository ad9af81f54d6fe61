// Stand-in for the host CAD application's part: it makes the native objects that the host would
// hand to the module (documents, event arguments, temporary graphics command data, boxes,
// storage blocks, type ids, trees), starts and stops the application and deletes what it owns.
using System;

internal static unsafe class Host
{
	internal static Document* NewDocument()
	{
		return (Document*)NewZeroed((ulong)sizeof(Document));
	}

	/// <summary>
	/// Native event arguments of kind T for a document, every flag false.
	/// </summary>
	internal static T* NewEventArgs<T>(Document* document) where T : unmanaged
	{
		T* args = (T*)NewZeroed((ulong)sizeof(T));
		*(Document**)args = document;
		return args;
	}

	internal static TemporaryGraphicsCommandData* NewTemporaryGraphicsCommandData()
	{
		return (TemporaryGraphicsCommandData*)NewZeroed((ulong)sizeof(TemporaryGraphicsCommandData));
	}

	internal static void Delete(TemporaryGraphicsCommandData* pObject)
	{
		Module1.DestroyTemporaryGraphicsCommandData(pObject);
		Module1.delete(pObject, (ulong)sizeof(TemporaryGraphicsCommandData));
	}

	internal static void StartApplication()
	{
		Application* application = (Application*)Module1.@new((ulong)sizeof(Application));
		*(void**)application = Module1.@new((ulong)sizeof(DiscardedObjectsHospice));
		Module1.s_application = application;
	}

	internal static void StopApplication()
	{
		Module1.EmptyHospice();
		Application* application = Module1.s_application;
		Module1.s_application = null;
		Module1.delete(*(void**)application, (ulong)sizeof(DiscardedObjectsHospice));
		Module1.delete(application, (ulong)sizeof(Application));
	}

	internal static void SetMainThread()
	{
		Module1.s_mainThreadId = Environment.CurrentManagedThreadId;
	}

	/// <summary>
	/// A box, storage block or type id (size bytes) holding a copy of value.
	/// </summary>
	internal static T* NewHolder<T>(long value) where T : unmanaged
	{
		T* holder = (T*)NewZeroed((ulong)sizeof(T));
		long* held = (long*)Module1.@new(sizeof(long));
		*held = value;
		*(long**)holder = held;
		return holder;
	}

	/// <summary>
	/// The held value, or null when empty.
	/// </summary>
	internal static long? Held(void* holder)
	{
		long* held = *(long**)holder;
		return held != null ? *held : null;
	}

	/// <summary>
	/// A tree laid out as Module1's lookups read it (16 bytes: head, size), over count values of
	/// valueSize bytes in key order; fill writes value i at the given address.
	/// </summary>
	internal static std.RawBlock* NewTree(int count, ulong valueSize, Action<int, IntPtr> fill)
	{
		byte* head = (byte*)NewZeroed(32ul);
		head[25] = 1;
		long[] nodes = new long[count];
		for (int i = 0; i < count; i++)
		{
			nodes[i] = (long)NewZeroed(32ul + valueSize);
			fill(i, (IntPtr)(nodes[i] + 32));
		}
		long root = Link(nodes, 0, count, (long)head, (long)head);
		*(long*)(head + 8) = root;
		*(long*)head = count > 0 ? nodes[0] : (long)head;
		*(long*)(head + 16) = count > 0 ? nodes[count - 1] : (long)head;
		long* tree = (long*)NewZeroed((ulong)sizeof(std.RawBlock));
		tree[0] = (long)head;
		tree[1] = count;
		return (std.RawBlock*)tree;
	}

	private static long Link(long[] nodes, int from, int to, long parent, long head)
	{
		if (from >= to)
		{
			return head;
		}
		int middle = (from + to) / 2;
		long node = nodes[middle];
		*(long*)node = Link(nodes, from, middle, node, head);
		*(long*)(node + 8) = parent;
		*(long*)(node + 16) = Link(nodes, middle + 1, to, node, head);
		return node;
	}

	private static void* NewZeroed(ulong size)
	{
		void* block = Module1.@new(size);
		new Span<byte>(block, (int)size).Clear();
		return block;
	}
}
