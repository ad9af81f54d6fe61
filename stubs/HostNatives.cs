// Stand-in for the host CAD application's own natives behind Module1: command event arguments,
// weak links to referenceable objects, the application and its discarded-objects hospice, native
// boxes, storage blocks, type ids and the throw of a native exception. Plain working
// replacements, laid out as the host's part (Host.cs) makes the objects.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// A native exception thrown through the module, carrying the native exception object.
/// </summary>
internal unsafe class NativeCppException : SEHException
{
	internal NativeCppException(ApplicationException* nativeObject)
	{
		NativeObject = nativeObject;
	}

	internal ApplicationException* NativeObject { get; }
}

internal unsafe partial class Module1
{
	// Command event arguments: the document at 0, then the can-execute, checked and
	// allowed-in-edit-mode flags at 8, 9 and 10.

	internal static Document* GetEventDocument(void* args)
	{
		return *(Document**)args;
	}

	internal static bool GetCanExecute(CanExecuteEventArgs* args) => ((byte*)args)[8] != 0;

	internal static void SetCanExecute(CanExecuteEventArgs* args, bool value) => ((byte*)args)[8] = value ? (byte)1 : (byte)0;

	internal static bool GetIsChecked(CanExecuteEventArgs* args) => ((byte*)args)[9] != 0;

	internal static void SetIsChecked(CanExecuteEventArgs* args, bool value) => ((byte*)args)[9] = value ? (byte)1 : (byte)0;

	internal static bool GetIsAllowedInEditMode(CanExecuteEventArgs* args) => ((byte*)args)[10] != 0;

	internal static void SetIsAllowedInEditMode(CanExecuteEventArgs* args, bool value) => ((byte*)args)[10] = value ? (byte)1 : (byte)0;

	// Weak links: a referenceable object holds in its first 8 bytes its proxy object, which
	// holds the object and a count (the links, plus one while the object lives). A link holds
	// the proxy object.

	internal static ReferenceableClass* ToReferenceable(ReferenceableClass* pObject)
	{
		return pObject;
	}

	internal static void InitProxyLink(ProxyLink* link, ReferenceableClass* target)
	{
		ProxyObject* proxy = null;
		if (target != null)
		{
			proxy = *(ProxyObject**)target;
			if (proxy == null)
			{
				proxy = (ProxyObject*)@new((ulong)sizeof(ProxyObject));
				InitProxyObject(proxy, default, target);
				((long*)proxy)[1] = 1L;
				*(ProxyObject**)target = proxy;
			}
			((long*)proxy)[1]++;
		}
		*(ProxyObject**)link = proxy;
	}

	internal static ReferenceableClass* GetLinkTarget(ProxyLink* link)
	{
		ProxyObject* proxy = *(ProxyObject**)link;
		return proxy != null ? *(ReferenceableClass**)proxy : null;
	}

	internal static void* DestroyProxyHandle(ProxyHandle* handle, uint flags)
	{
		ReleaseProxyObject(*(ProxyObject**)handle);
		*(long*)handle = 0L;
		if ((flags & 1u) != 0u)
		{
			delete(handle, (ulong)sizeof(ProxyHandle));
		}
		return handle;
	}

	internal static void DestroyWeakTarget(NativeWeakTarget* weakPtr, uint flags)
	{
		DestroyProxyHandle((ProxyHandle*)weakPtr, flags);
	}

	private static void ReleaseProxyObject(ProxyObject* proxy)
	{
		if (proxy != null && --((long*)proxy)[1] == 0L)
		{
			delete(proxy, (ulong)sizeof(ProxyObject));
		}
	}

	/// <summary>
	/// The destructor: from here on the object's weak links read null.
	/// </summary>
	internal static void DestroyTemporaryGraphicsCommandData(TemporaryGraphicsCommandData* pObject)
	{
		ProxyObject* proxy = *(ProxyObject**)pObject;
		if (proxy != null)
		{
			*(long*)proxy = 0L;
			ReleaseProxyObject(proxy);
		}
		ResetProxyHolder((ReferenceableClass.ProxyHolder*)pObject);
	}

	// The application holds its hospice in its first 8 bytes.

	internal static Application* s_application;

	private static readonly List<nint> s_discarded = new List<nint>();

	internal static Application* GetApplication()
	{
		return s_application;
	}

	internal static DiscardedObjectsHospice* GetDiscardedObjectsHospice(Application* application)
	{
		return *(DiscardedObjectsHospice**)application;
	}

	internal static void AddToHospice(DiscardedObjectsHospice* hospice, TemporaryGraphicsCommandData* pObject)
	{
		lock (s_discarded)
		{
			s_discarded.Add((nint)pObject);
		}
	}

	/// <summary>
	/// Deletes the hospice's objects.
	/// </summary>
	internal static void EmptyHospice()
	{
		lock (s_discarded)
		{
			foreach (nint pObject in s_discarded)
			{
				Host.Delete((TemporaryGraphicsCommandData*)pObject);
			}
			s_discarded.Clear();
		}
	}

	/// <summary>
	/// The host's main thread: the one the module loaded on, unless the host sets another.
	/// </summary>
	internal static int s_mainThreadId = Environment.CurrentManagedThreadId;

	internal static bool IsMainThread()
	{
		return Environment.CurrentManagedThreadId == s_mainThreadId;
	}

	// Boxes, storage blocks and type ids hold their value through the pointer in their first 8
	// bytes, null when empty.

	internal static void DestroyBox(NativeBoxView* box)
	{
		ReleaseHeld((void**)box);
	}

	internal static void CopyBox(NativeBoxView* target, NativeBoxView* source)
	{
		DestroyBox(target);
		long* value = *(long**)source;
		if (value != null)
		{
			long* copy = (long*)@new(sizeof(long));
			*copy = *value;
			*(long**)target = copy;
		}
	}

	internal static void DestroyStorageBlock(NativeCppObject* storage)
	{
		ReleaseHeld((void**)storage);
	}

	internal static void DestroyTypeId(ForgeTypeId* typeId)
	{
		ReleaseHeld((void**)typeId);
	}

	internal static void ThrowNativeException(ApplicationException* exception)
	{
		throw new NativeCppException(exception);
	}
}
