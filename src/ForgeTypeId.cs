/*
 * An eight-byte native type id whose one long field fills its declared size; ReleaseTypeId passes
 * its address to Module1.DestroyTypeId.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ForgeTypeId
{
	private long data;

	[DebuggerStepThrough]
	[SpecialName]
	public unsafe static void ReleaseTypeId(ForgeTypeId* typeId)
	{
		global::Module1.DestroyTypeId(typeId);
	}
}
