/*
 * Checks that native holders, whose first 8 bytes point at the held value, manage that value
 * correctly. A copy gets its own allocation, a destroy or release frees the value and empties the
 * holder, and a weak pointer handle can be disposed twice.
 */
using APIUnmanagedBoxes;
using Autodesk.Revit;
using Xunit;

public unsafe class NativeLifetimeTests
{
	[Fact]
	public void ACopiedBoxOutlivesItsSourceAndDestroyLeavesABoxEmpty()
	{
		CopyableNativeBox* source = Host.NewHolder<CopyableNativeBox>(42);
		CopyableNativeBox* target = Host.NewHolder<CopyableNativeBox>(7);

		CopyableNativeBox.CopyFrom(target, source);
		CopyableNativeBox.Destroy(source);

		Assert.Equal(42, Host.Held(target));
		Assert.Null(Host.Held(source));
		// A null target is ignored, and the source is left as it was.
		CopyableNativeBox.CopyFrom(null, target);
		Assert.Equal(42, Host.Held(target));
	}

	[Fact]
	public void StorageBlocksAndTypeIdsReleaseWhatTheyHold()
	{
		std.NativeStorageBlock* storage = Host.NewHolder<std.NativeStorageBlock>(1);
		ForgeTypeId* typeId = Host.NewHolder<ForgeTypeId>(2);
		void* storageValue = *(void**)storage;
		void* typeIdValue = *(void**)typeId;

		std.NativeStorageBlock.ReleaseStorage(storage);
		ForgeTypeId.ReleaseTypeId(typeId);

		Assert.Null(Host.Held(storage));
		Assert.Null(Host.Held(typeId));
		Assert.Null(Module1.AllocatedSize(storageValue));
		Assert.Null(Module1.AllocatedSize(typeIdValue));
	}

	[Fact]
	public void DisposingAWeakPointerHandle2TwiceIsHarmless()
	{
		// The second Dispose must find nothing left to release.
		var handle = new WeakPointerHandle2();
		handle.Dispose();
		handle.Dispose();
	}
}
