/*
 * Checks that a bridge creator for ITemporaryGraphicsHandlerBase is already in the map before the
 * test calls create, and that calling create puts a new instance in its place. Also checks that
 * the wrapper's release hook gets disposing true from Dispose and false from the finalizer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy.UI;
using Xunit;

public class TemporaryGraphicsHandlerTests
{
	[Fact]
	public void TheModulesStartRegistersTheBridgeCreatorAndAnotherCreateReplacesIt()
	{
		InterfaceBridgeCreator registered = MapOfBridgeCreators.find(typeof(ITemporaryGraphicsHandlerBase));
		Assert.IsType<ITemporaryGraphicsHandlerBridgeCreator>(registered);

		ITemporaryGraphicsHandlerBridgeCreator.create();

		InterfaceBridgeCreator replaced = MapOfBridgeCreators.find(typeof(ITemporaryGraphicsHandlerBase));
		Assert.IsType<ITemporaryGraphicsHandlerBridgeCreator>(replaced);
		Assert.NotSame(registered, replaced);
	}

	[Fact]
	public void ADisposedWrapperReleasesOnceAndAFinalizedOneReleasesWithoutDisposing()
	{
		var disposed = new List<bool>();
		new RecordingWrapper(disposed).Dispose();
		var finalized = new List<bool>();
		// Abandon is not inlined, so no reference to its wrapper stays live here and the
		// collection below can finalize it.
		Abandon(finalized);

		GC.Collect();
		// Waiting lets the finalizer finish before the lists are checked.
		GC.WaitForPendingFinalizers();

		// A single true shows that Dispose released once and that no finalizer call added a second
		// entry.
		Assert.Equal(new[] { true }, disposed);
		Assert.Equal(new[] { false }, finalized);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void Abandon(List<bool> releases)
	{
		new RecordingWrapper(releases);
	}

	private class RecordingWrapper : ITemporaryGraphicsHandlerNativeWrapper
	{
		private readonly List<bool> m_releases;

		internal RecordingWrapper(List<bool> releases)
		{
			m_releases = releases;
		}

		protected override void ReleaseUnmanagedResources(bool disposing)
		{
			m_releases.Add(disposing);
		}
	}
}
