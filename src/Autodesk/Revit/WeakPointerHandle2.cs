/*
 * Owns a native weak-target pointer and destroys it through Module1.DestroyWeakTarget. Dispose,
 * OnDestroy and OnFinalize all lead to deleteWeakPointer, which nulls the field so later calls
 * find null and skip destruction.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Revit;

internal class WeakPointerHandle2 : IDisposable
{
	private unsafe NativeWeakTarget* m_weakPtr;

	private void OnDestroy()
	{
		deleteWeakPointer();
	}

	private void OnFinalize()
	{
		deleteWeakPointer();
	}

	private unsafe void deleteWeakPointer()
	{
		NativeWeakTarget* weakPtr = m_weakPtr;
		try
		{
			if (weakPtr != null)
			{
				global::Module1.DestroyWeakTarget(weakPtr, 1u);
			}
		}
		finally
		{
			// The field is cleared even if destruction throws, so the same pointer is never passed
			// to DestroyWeakTarget twice.
			m_weakPtr = null;
		}
	}

	[DebuggerHidden]
	[DebuggerStepThrough]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			deleteWeakPointer();
			return;
		}
		deleteWeakPointer();
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	[DebuggerStepThrough]
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal unsafe WeakPointerHandle2()
	{
		m_weakPtr = null;
	}
}
