// Stand-in for the MFC and ATL calls behind Module1: the MFC exceptions (AfxThrowMemoryException,
// AfxThrowOleException), the string manager (AfxGetStringManager, its set-up
// InitializeStringManager and its exit tear-down ReleaseStringManager) and native strings
// (SetNativeString makes one from a managed string, ReleaseNativeString releases one). A native
// string here is a pointer to null-terminated UTF-16 text from @new.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	private static ATL.IAtlStringMgr* s_stringManager;

	internal static void AfxThrowMemoryException()
	{
		throw new OutOfMemoryException();
	}

	internal static void AfxThrowOleException(int hr)
	{
		throw new COMException(null, hr);
	}

	internal static ATL.IAtlStringMgr* AfxGetStringManager()
	{
		return s_stringManager;
	}

	internal static void InitializeStringManager()
	{
		if (s_stringManager == null)
		{
			s_stringManager = (ATL.IAtlStringMgr*)@new((ulong)sizeof(ATL.IAtlStringMgr));
		}
	}

	internal static void ReleaseStringManager()
	{
		delete(s_stringManager, (ulong)sizeof(ATL.IAtlStringMgr));
		s_stringManager = null;
	}

	internal static void SetNativeString(ATL.StringBase* target, string text)
	{
		*(char**)target = NewText(text);
	}

	internal static void ReleaseNativeString(ATL.StringHolder* holder)
	{
		ReleaseHeld((void**)holder);
	}

	private static char* NewText(string text)
	{
		char* buffer = (char*)@new(((ulong)text.Length + 1ul) * 2ul);
		text.AsSpan().CopyTo(new Span<char>(buffer, text.Length));
		buffer[text.Length] = '\0';
		return buffer;
	}
}
