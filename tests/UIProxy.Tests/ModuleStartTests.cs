/*
 * Checks the module's start and exit machinery. After load the lock object is held with a count of
 * 2, and the exit list starts with 32 slots. A simulated domain unload runs the uninitializer
 * handlers and then the exit list, each last registered first, and removes the lock. Because this
 * state is process-wide, the exit test restarts the module in its finally block. s_calls records
 * each callback in the order it runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using CrtImplementationDetails;
using Xunit;

public unsafe class ModuleStartTests
{
	private static readonly List<string> s_calls = new List<string>();

	[Fact]
	public void AfterLoadTheLockIsHeldTwiceAndTheExitListHasRoomFor32()
	{
		Assert.True(Module1.HasLockObject());
		Assert.Equal(2, Module1.LockReferenceCount);
		Assert.Equal(32ul, Module1.__exit_list_size);
	}

	[Fact]
	public void AtExitTheHandlersAndTheExitListRunLastFirstAndTheLockIsGone()
	{
		s_calls.Clear();
		Module1._atexit_m(&First);
		// 1 + 38 + 1 = 40 registrations exceed the initial 32 slots, so the exit list has to grow.
		for (int i = 0; i < 38; i++)
		{
			Module1._atexit_m(&Middle);
		}
		Module1._atexit_m(&Last);
		ModuleUninitializer._ModuleUninitializer.AddHandler((sender, e) => s_calls.Add("handler A"));
		ModuleUninitializer._ModuleUninitializer.AddHandler((sender, e) => s_calls.Add("handler B"));

		try
		{
			typeof(ModuleUninitializer).GetMethod("SingletonDomainUnload", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(ModuleUninitializer._ModuleUninitializer, new object[] { null, EventArgs.Empty });

			// 2 handlers plus 40 exit functions give 42 calls: the handlers in reverse order
			// first, then the exit list from last to first.
			Assert.Equal(42, s_calls.Count);
			Assert.Equal(new[] { "handler B", "handler A", "last" }, s_calls.GetRange(0, 3));
			Assert.Equal(38, s_calls.FindAll(call => call == "middle").Count);
			Assert.Equal("first", s_calls[41]);
			Assert.False(Module1.HasLockObject());
		}
		finally
		{
			// Without restarting, later tests would find no lock and an already-run exit list.
			Module1.ModuleStart();
		}
	}

	[Fact]
	public void ResolveMethodPointerCallsTheMethodOfAToken()
	{
		int token = typeof(Module1).GetMethod(nameof(Module1.GetStringManager), BindingFlags.Static | BindingFlags.NonPublic).MetadataToken;

		// The method's metadata token is passed in place of a function pointer; calling the result
		// must give the same value as a direct call.
		delegate*<void*> function = Module1.ResolveMethodPointer((delegate*<void*>)(nint)token);

		Assert.True(function() == Module1.GetStringManager());
		Assert.True(function() != null);
	}

	[Fact]
	public void AllocHandleWritesAGCHandleIntoItsBuffer()
	{
		long buffer = 0;
		Module1.AllocHandle((NativeHandleBuffer*)&buffer);

		// The buffer's 8 bytes hold a GCHandle with no target, which the test frees itself.
		GCHandle handle = GCHandle.FromIntPtr((IntPtr)buffer);
		Assert.True(handle.IsAllocated);
		Assert.Null(handle.Target);
		handle.Free();
	}

	private static void First() => s_calls.Add("first");

	private static void Middle() => s_calls.Add("middle");

	private static void Last() => s_calls.Add("last");
}
