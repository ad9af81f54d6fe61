// Stand-in for the OLE automation calls behind Module1: SysStringByteLen, SysAllocStringByteLen
// and VariantCopy. A BSTR is laid out as OLE lays it out: a 4-byte byte length, the text, then a
// two-byte terminator, the pointer pointing at the text.
internal unsafe partial class Module1
{
	private const ushort VT_BSTR = 8;

	internal static uint SysStringByteLen(char* bstr)
	{
		return bstr == null ? 0u : *(uint*)((byte*)bstr - 4);
	}

	internal static char* SysAllocStringByteLen(sbyte* text, uint length)
	{
		byte* block = (byte*)@new(length + 6ul);
		*(uint*)block = length;
		if (text != null)
		{
			System.Buffer.MemoryCopy(text, block + 4, length, length);
		}
		block[4 + length] = 0;
		block[5 + length] = 0;
		return (char*)(block + 4);
	}

	/// <summary>
	/// Copies the variant; a BSTR variant gets its own copy of the string. Returns S_OK.
	/// </summary>
	internal static int VariantCopy(tagVARIANT* target, tagVARIANT* source)
	{
		*target = *source;
		if (*(ushort*)source == VT_BSTR)
		{
			char* text = *(char**)((byte*)source + 8);
			*(char**)((byte*)target + 8) = text == null ? null : SysAllocStringByteLen((sbyte*)text, SysStringByteLen(text));
		}
		return 0;
	}
}
