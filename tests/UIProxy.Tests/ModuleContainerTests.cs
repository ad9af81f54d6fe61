/*
 * Exercises the module's native container helpers directly on raw 8-byte slots and host-built
 * trees. It covers character buffers and their size limit, native strings, tree lookups by element
 * id or by string key, stop tokens and owner pointers. Module1.AllocatedSize reports a live
 * block's byte size and null once the block is freed, which is how each release is checked.
 */
using System;
using Xunit;

public unsafe class ModuleContainerTests
{
	[Fact]
	public void GrowCharBufferAsksForTheTerminatorAndKeepsTheCapacity()
	{
		ulong capacity = 7;
		char* buffer = Module1.GrowCharBuffer(null, &capacity);

		// The capacity of 7 characters is left as is, but the block holds (7 + 1) × 2 = 16 bytes,
		// the extra character being the terminator.
		Assert.Equal(7ul, capacity);
		Assert.Equal(16ul, Module1.AllocatedSize(buffer));
		Module1.FreeCharBuffer(null, buffer, capacity);
		Assert.Null(Module1.AllocatedSize(buffer));
	}

	[Fact]
	public void CharCountsAboveTheLimitThrow()
	{
		// 2^63 characters would need 2^64 bytes, one more than a 64-bit size can hold, so each
		// entry point must refuse the count.
		ulong tooMany = 9223372036854775808ul;
		Assert.Throws<OutOfMemoryException>(() => { ulong count = tooMany; Module1.AllocateCharBuffer(null, &count); });
		Assert.Throws<OutOfMemoryException>(() => Module1.AllocateCharBufferAlt(null, tooMany));
		Assert.Throws<OutOfMemoryException>(() => Module1.GetCharByteSize(tooMany));
	}

	[Fact]
	public void TextPutInANativeStringReadsBackAndReleaseClearsIt()
	{
		long text = 0;
		Module1.InitStringFromText((AString*)&text, "native text");
		Assert.Equal("native text", new string((char*)text));

		Module1.ReleaseStringHolder((ATL.StringHolder*)&text);
		Assert.Equal(0, text);
	}

	[Fact]
	public void FindElementPtrFindsEachKeyAndGivesTheHeadForAMissingOne()
	{
		long[] keys = { 10, 20, 30 };
		std.RawBlock* tree = Host.NewTree(3, 8, (i, value) => *(long*)value = keys[i]);
		// The tree block's first 8 bytes hold its head node, which lookups return when no key
		// matches.
		long head = *(long*)tree;

		foreach (long key in keys)
		{
			long id = key;
			long node = (long)Module1.FindElementPtr((std.SourceSlot*)tree, (ElementId*)&id);
			Assert.NotEqual(head, node);
			Assert.Equal(key, *(long*)Module1.GetBlockPayload((std.BlockHandle*)&node));
		}
		long missing = 25;
		// 25 lies between stored keys, so the search has to end at the head rather than at a
		// neighbouring node.
		Assert.Equal(head, (long)Module1.FindElementPtr((std.SourceSlot*)tree, (ElementId*)&missing));

		// Flag 1 frees the tree block itself as well as its head, as the two asserts below check.
		Module1.ReleaseRawBlock(tree, 1u);
		Assert.Null(Module1.AllocatedSize((void*)head));
		Assert.Null(Module1.AllocatedSize(tree));
	}

	[Fact]
	public void FindNodePtrFindsEachPairByItsFirstString()
	{
		string[] firsts = { "alpha", "beta", "gamma" };
		std.RawBlock* tree = Host.NewTree(3, 16, (i, value) =>
		{
			long first = 0, second = 0;
			Module1.InitStringFromText((AString*)&first, firsts[i]);
			Module1.InitStringFromText((AString*)&second, firsts[i].ToUpperInvariant());
			Module1.ConstructStringAt(null, (std.NodePayload*)value, (AString*)&first, (AString*)&second);
		});
		long head = *(long*)tree;

		foreach (string first in firsts)
		{
			long key = 0;
			Module1.InitStringFromText((AString*)&key, first);
			// The key is a single native string, while each node holds a 16-byte pair of string
			// pointers and is matched on the first one.
			long node = (long)Module1.FindNodePtr((std.ListSource*)tree, (std.NodePayload*)&key);
			char** pair = (char**)Module1.GetHandlePayload((std.HandleSlot*)&node);
			Assert.Equal(first, new string(pair[0]));
			Assert.Equal(first.ToUpperInvariant(), new string(pair[1]));
		}
		long missing = 0;
		Module1.InitStringFromText((AString*)&missing, "delta");
		Assert.Equal(head, (long)Module1.FindNodePtr((std.ListSource*)tree, (std.NodePayload*)&missing));
		Module1.FinalizeRawBlock(tree);
	}

	[Fact]
	public void CopyStopTokenSharesTheStateAndCountsIt()
	{
		int state = 1;
		long token = (long)&state, copy = 0;
		Module1.CopyStopToken((std.stop_token*)&copy, (std.stop_token*)&token);
		Assert.Equal(token, copy);
		// The copy shares the same state pointer and raises the count stored there from 1 to 2.
		Assert.Equal(2, state);

		long none = 0, noneCopy = 99;
		Module1.CopyStopToken((std.stop_token*)&noneCopy, (std.stop_token*)&none);
		// An empty token copies as empty and overwrites the target's old value (99).
		Assert.Equal(0, noneCopy);
	}

	[Fact]
	public void MovingAnOwnerPointerLeavesTheSourceEmpty()
	{
		long source = 1234, target = 0;
		Module1.MoveOwnerPtr((std.OwnerPtr*)&target, (std.OwnerSlot*)&source);
		Assert.Equal(0, source);
		Assert.True(Module1.HasOwnerPtr((std.OwnerPtr*)&target));

		// Extracting hands back the raw pointer and empties the holder again.
		Assert.True(Module1.ExtractOwnerConcept((std.OwnerSlot*)&target) == (OnDetachedField.OnDetachedFieldConcept*)1234);
		Assert.Equal(0, target);
	}
}
