/*
 * Opaque 64-byte value type laid out to match a native object; ReleaseStorage passes its pointer
 * to Module1.DestroyStorageBlock for teardown.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[NativeCppClass]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Sequential, Size = 64)]
	internal struct NativeStorageBlock
	{
		private long data;

		[DebuggerStepThrough]
		[SpecialName]
		public unsafe static void ReleaseStorage(NativeStorageBlock* instance)
		{
			global::Module1.DestroyStorageBlock((global::NativeCppObject*)instance);
		}
	}
}
