/*
 * Follows a TemporaryGraphicsCommandData through its proxy's lifetimes. An owning proxy deletes
 * its object on Dispose, and a proxy over a host-owned object turns invalid once the host deletes
 * it, because the destructor clears the weak link. A finalized owning proxy either parks its
 * object in the application's hospice or, with no application, deletes it only on the host's main
 * thread. AllocatedSize tells whether the object is still allocated.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.UI;
using Xunit;

public unsafe class TemporaryGraphicsCommandDataTests
{
	[Fact]
	public void AnOwningProxyDeletesItsObjectOnDisposeAndThenThrows()
	{
		TemporaryGraphicsCommandData* native = Host.NewTemporaryGraphicsCommandData();
		var proxy = new TemporaryGraphicsCommandDataProxy(native, true);
		Assert.True(proxy.IsValidObject);
		Assert.True(proxy.getNativeObjectAsTemporaryGraphicsCommandData() == native);

		proxy.Dispose();

		Assert.Null(Module1.AllocatedSize(native));
		Assert.False(proxy.IsValidObject);
		// A proxy whose object is gone refuses to hand out the pointer; the second Dispose that
		// follows is a no-op.
		Assert.Throws<InvalidObjectExceptionProxy>(() => proxy.getNativeObjectAsTemporaryGraphicsCommandData());
		proxy.Dispose();
	}

	[Fact]
	public void AProxyOverAHostOwnedObjectTurnsInvalidWhenTheHostDeletesIt()
	{
		TemporaryGraphicsCommandData* native = Host.NewTemporaryGraphicsCommandData();
		var proxy = new TemporaryGraphicsCommandDataProxy(native, false);
		Assert.True(proxy.IsValidObject);
		Assert.True(proxy.getNativeObjectAsTemporaryGraphicsCommandData() == native);

		// Host.Delete runs the destructor, which zeroes the object in its proxy object, so the
		// proxy's weak link now reads null.
		Host.Delete(native);

		Assert.False(proxy.IsValidObject);
		var error = Assert.Throws<InvalidObjectExceptionProxy>(() => proxy.getNativeObjectAsTemporaryGraphicsCommandData());
		Assert.Equal("Module1::validateNativeInstance", error.FunctionId.Function);
		proxy.Dispose();
	}

	[Fact]
	public void AFinalizedOwningProxyLeavesItsObjectInTheHospiceUntilTheHostEmptiesIt()
	{
		Host.StartApplication();
		try
		{
			TemporaryGraphicsCommandData* native = AbandonOwningProxy();
			// The proxy was created in a non-inlined method, so nothing here still references it
			// and the collection can finalize it.
			GC.Collect();
			GC.WaitForPendingFinalizers();

			Assert.Equal(40ul, Module1.AllocatedSize(native));
			Module1.EmptyHospice();
			Assert.Null(Module1.AllocatedSize(native));
		}
		finally
		{
			Host.StopApplication();
		}
	}

	[Fact]
	public void WithNoApplicationAFinalizerReleaseDeletesOnlyOnTheHostsMainThread()
	{
		Host.SetMainThread();
		TemporaryGraphicsCommandData* onMain = Host.NewTemporaryGraphicsCommandData();
		TemporaryGraphicsCommandData* onOther = Host.NewTemporaryGraphicsCommandData();
		var mainProxy = new TemporaryGraphicsCommandDataProxy(onMain, true);
		var otherProxy = new TemporaryGraphicsCommandDataProxy(onOther, true);

		// Passing false releases as a finalizer would. Only the call made on the main thread
		// deletes its object; the object released from the other thread stays allocated until the
		// host deletes it.
		mainProxy.ReleaseUnmanagedResources(false);
		var thread = new Thread(() => otherProxy.ReleaseUnmanagedResources(false));
		thread.Start();
		thread.Join();

		Assert.Null(Module1.AllocatedSize(onMain));
		Assert.Equal(40ul, Module1.AllocatedSize(onOther));
		Host.Delete(onOther);
	}

	/// <summary>
	/// NoInlining keeps the proxy out of the caller's frame so that it is unreachable once this
	/// method returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static TemporaryGraphicsCommandData* AbandonOwningProxy()
	{
		TemporaryGraphicsCommandData* native = Host.NewTemporaryGraphicsCommandData();
		new TemporaryGraphicsCommandDataProxy(native, true);
		return native;
	}
}
