/*
 * Tests the module's COM and ATL helper routines. It covers HRESULT wrapping and throwing,
 * critical sections, BSTR and variant copies, handle moves, and the mapping from server and
 * central-model exceptions to error codes and native throws. BSTRs are built with the OLE layout,
 * a 4-byte byte length in front of the text, so SysStringByteLen and Marshal's BSTR calls can read
 * them.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ModuleHelperTests
{
	[Fact]
	public void HresultFromWin32WrapsPositiveCodesOnly()
	{
		// A positive Win32 code becomes 0x80000000 | (7 << 16) | code, the Win32 facility with the
		// failure bit set: 5 gives 0x80070005.
		Assert.Equal(unchecked((int)0x80070005), Module1.HRESULT_FROM_WIN32(5));
		Assert.Equal(0, Module1.HRESULT_FROM_WIN32(0));
		// Zero stays zero, and a value that is already a failure HRESULT (negative as an int)
		// passes through unchanged.
		Assert.Equal(unchecked((int)0x80004005), Module1.HRESULT_FROM_WIN32(0x80004005));
	}

	[Fact]
	public void ThrowIfFailedThrowsMemoryOrComExceptions()
	{
		// 0x8007000E is the out-of-memory HRESULT and maps to OutOfMemoryException; any other
		// failure becomes a COMException carrying the code.
		Assert.Throws<OutOfMemoryException>(() => Module1.ThrowIfFailed(unchecked((int)0x8007000E)));
		var error = Assert.Throws<COMException>(() => Module1.ThrowIfFailed(unchecked((int)0x80004005)));
		Assert.Equal(unchecked((int)0x80004005), error.HResult);
	}

	[Fact]
	public void ACriticalSectionIsInitializedAndDeletedWithSOk()
	{
		ATL.CComCriticalSection section;
		// Both steps must report S_OK (0); the section is used only between these two calls.
		Assert.Equal(0, Module1.InitCriticalSectionChecked(&section));
		Assert.Equal(0, Module1.DeleteCriticalSectionChecked(&section));
	}

	[Fact]
	public void CopyBstrKeepsEmbeddedNullsAndOddLengthsAndPassesNull()
	{
		// Seven bytes with embedded zeros and an odd length check that the copy goes by the stored
		// byte length, not by a terminator or a whole count of characters.
		byte[] bytes = { (byte)'a', 0, (byte)'b', 0, 0, 0, (byte)'c' };
		char* source;
		fixed (byte* text = bytes)
		{
			source = Module1.SysAllocStringByteLen((sbyte*)text, 7);
		}

		char* copy = Module1.CopyBstr((ATL.BstrWrapper*)&source);

		// The copy must be a new block with the same length prefix and the same bytes.
		Assert.True(copy != source);
		Assert.Equal(7u, Module1.SysStringByteLen(copy));
		Assert.Equal(bytes, new ReadOnlySpan<byte>(copy, 7).ToArray());
		char* none = null;
		// A null BSTR copies as null and counts as empty.
		Assert.True(Module1.CopyBstr((ATL.BstrWrapper*)&none) == null);
		Assert.True(Module1.IsBstrEmpty((ATL.BstrWrapper*)&none));
	}

	[Fact]
	public void CopyVariantCopiesIntegersAndGivesABstrItsOwnString()
	{
		// The variant is laid out as three 8-byte words, with the type tag in the first 2 bytes
		// and the value at offset 8; VT_I4 is copied by value.
		long* number = stackalloc long[3] { 3 /* VT_I4 */, 1234, 0 };
		ATL.CComVariant numberCopy;
		Assert.Equal(0, Module1.CopyVariant(&numberCopy, (tagVARIANT*)number));
		Assert.Equal(3, *(ushort*)&numberCopy);
		Assert.Equal(1234, ((long*)&numberCopy)[1]);

		// A string from Marshal.StringToBSTR has the same length-prefixed layout, so the copied
		// pointer must differ from it yet read back the same text.
		IntPtr text = Marshal.StringToBSTR("variant");
		long* bstr = stackalloc long[3] { 8 /* VT_BSTR */, (long)text, 0 };
		ATL.CComVariant bstrCopy;
		Assert.Equal(0, Module1.CopyVariant(&bstrCopy, (tagVARIANT*)bstr));
		IntPtr copied = (IntPtr)((long*)&bstrCopy)[1];
		Assert.NotEqual(text, copied);
		Assert.Equal("variant", Marshal.PtrToStringBSTR(copied));
		Marshal.FreeBSTR(text);
	}

	[Fact]
	public void HandlesMoveBetweenHoldersAndLeaveTheSourceEmpty()
	{
		long source = 77, target = 0;
		// The move leaves the source holder at 0, and detaching returns the raw value and clears
		// the target.
		Module1.TransferHandle((ATL.CHandle*)&target, (ATL.CHandle*)&source);
		Assert.Equal(0, source);
		Assert.True(Module1.DetachHandle((ATL.CHandle*)&target) == (void*)77);
		Assert.Equal(0, target);
	}

	[Fact]
	public void EachServerAndCentralModelExceptionHasItsErrorCode()
	{
		// Each getter's code depends only on which getter is called, so null is passed as the
		// exception. The general server, central-model and corrupted-model cases give Failure.
		Assert.Equal(Err.Failure, Module1.GetRevitServerErrorCode(null));
		Assert.Equal(Err.ServerCommunication, Module1.GetCommunicationErrorCode(null));
		Assert.Equal(Err.ServerLowDiskSpace, Module1.GetLowDiskSpaceErrorCode(null));
		Assert.Equal(Err.ServerUnauthorized, Module1.GetUnauthorizedErrorCode(null));
		Assert.Equal(Err.ServerUnauthenticatedUser, Module1.GetUnauthenticatedErrorCode(null));
		Assert.Equal(Err.CollaborationNotAvailable, Module1.GetCollaborationUnavailableErrorCode(null));
		Assert.Equal(Err.ModelAlreadyExists, Module1.GetModelExistsErrorCode(null));
		Assert.Equal(Err.ModelNameBreaksConvention, Module1.GetNameConventionErrorCode(null));
		Assert.Equal(Err.Failure, Module1.GetCentralModelErrorCode(null));
		Assert.Equal(Err.Failure, Module1.GetModelCorruptedErrorCode(null));
		Assert.Equal(Err.CentralFileCommunication, Module1.GetFileCommunicationErrorCode(null));
		Assert.Equal(Err.CentralModelAccessDenied, Module1.GetAccessDeniedErrorCode(null));
		Assert.Equal(Err.CentralModelContention, Module1.GetContentionErrorCode(null));
		Assert.Equal(Err.CheckoutRequestTooLarge, Module1.GetRequestTooLargeErrorCode(null));
		Assert.Equal(Err.CentralModelOverwritten, Module1.GetIncompatibleOverwrittenErrorCode(null));
		Assert.Equal(Err.CentralModelIsOldVersion, Module1.GetIsOldVersionErrorCode(null));
		Assert.Equal(Err.CentralModelMissing, Module1.GetModelMissingErrorCode(null));
		Assert.Equal(Err.CentralModelHasNewVersion, Module1.GetHasNewVersionErrorCode(null));
		// This getter and GetModelExistsErrorCode both give ModelAlreadyExists.
		Assert.Equal(Err.ModelAlreadyExists, Module1.GetAlreadyExistsErrorCode(null));
	}

	[Fact]
	public void EachThrowCarriesTheNativeExceptionItWasGiven()
	{
		// One entry per exception kind; each must throw NativeCppException wrapping exactly the
		// pointer it was handed.
		Action<nint>[] throws =
		{
			p => Module1.ThrowRevitServerNative((RevitServerNativeException*)p),
			p => Module1.ThrowCommunicationNative((RevitServerCommunicationNativeException*)p),
			p => Module1.ThrowInternalNative((RevitServerInternalNativeException*)p),
			p => Module1.ThrowLowDiskSpaceNative((RevitServerLowDiskSpaceNativeException*)p),
			p => Module1.ThrowUnauthorizedNative((RevitServerUnauthorizedNativeException*)p),
			p => Module1.ThrowUnauthenticatedNative((RevitServerUnauthenticatedUserNativeException*)p),
			p => Module1.ThrowCollaborationUnavailableNative((RevitServerCollaborationNotAvailableNativeException*)p),
			p => Module1.ThrowModelExistsNative((RevitServerModelAlreadyExistsNativeException*)p),
			p => Module1.ThrowNameConventionNative((RevitServerModelNameBreaksConventionNativeException*)p),
			p => Module1.ThrowCentralModel((CentralModelException*)p),
			p => Module1.ThrowModelCorrupted((ServerModelCorruptedException*)p),
			p => Module1.ThrowFileCommunication((CentralFileCommunicationException*)p),
			p => Module1.ThrowAccessDenied((CentralModelAccessDeniedException*)p),
			p => Module1.ThrowIncompatibleRollback((CentralModelIncompatibleRollbackException*)p),
			p => Module1.ThrowIncompatible((CentralModelIncompatibleException*)p),
			p => Module1.ThrowIncompatibleRelinquish((CentralModelIncompatibleRelinquishException*)p),
			p => Module1.ThrowVersionArchived((CentralModelVersionArchivedException*)p),
			p => Module1.ThrowVersionArchivedOnElementsCheckout((CentralModelVersionArchivedOnCheckoutElementsException*)p),
			p => Module1.ThrowVersionArchivedOnWorksetsCheckout((CentralModelVersionArchivedOnCheckoutWorksetsException*)p),
			p => Module1.ThrowRequestTooLarge((CheckoutElementsRequestTooLargeException*)p),
			p => Module1.ThrowIncompatibleStcWithoutSave((CentralModelIncompatibleSTCWithoutSaveException*)p),
			p => Module1.ThrowIncompatibleOverwritten((CentralModelIncompatibleOverwrittenException*)p),
			p => Module1.ThrowIncompatibleMerge((CentralModelIncompatibleMergeException*)p),
			p => Module1.ThrowIsOldVersion((CentralModelIsOldVersionException*)p),
			p => Module1.ThrowModelMissing((CentralModelMissingException*)p),
			p => Module1.ThrowOutdatedDirectlyOpened((OutdatedDirectlyOpenedCentralException*)p),
			p => Module1.ThrowHasNewVersion((CentralModelHasNewVersionException*)p),
			p => Module1.ThrowAlreadyExists((CentralModelAlreadyExistsException*)p),
		};
		foreach (Action<nint> throwIt in throws)
		{
			// An 8-byte block from @new acts as the native object, and only its address is
			// compared.
			nint native = (nint)Module1.@new(8ul);
			var error = Assert.Throws<NativeCppException>(() => throwIt(native));
			Assert.True(error.NativeObject == (ApplicationException*)native);
		}
	}
}
