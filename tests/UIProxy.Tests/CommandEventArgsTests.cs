/*
 * Checks that the command event argument proxies read and write the host's native argument block.
 * The three flags live in separate bytes and change without disturbing one another, and each
 * proxy's ActiveDocument wraps the document pointer stored at the start of its own block.
 */
using Autodesk.Revit.Proxy.UI.Events;
using Xunit;

// The module's start, its exit list, the host's application and hospice are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class CommandEventArgsTests
{
	[Fact]
	public void CanExecuteArgumentsSetTheHostsFlagsIndependentlyAndNameTheDocument()
	{
		Document* document = Host.NewDocument();
		CanExecuteEventArgs* native = Host.NewEventArgs<CanExecuteEventArgs>(document);
		var args = new CanExecuteEventArgsProxy(native);

		args.CanExecute = true;
		Assert.True(args.CanExecute);
		Assert.True(Module1.GetCanExecute(native));
		Assert.False(args.IsChecked);
		Assert.False(args.IsAllowedInEditMode);

		// Setting one flag and clearing another right after it shows that each setter writes only
		// its own byte (8, 9 or 10); the later asserts would fail if the bytes overlapped.
		args.IsChecked = true;
		args.CanExecute = false;
		Assert.True(args.IsChecked);
		Assert.False(args.IsAllowedInEditMode);
		args.IsAllowedInEditMode = true;
		args.IsChecked = false;
		Assert.True(args.IsAllowedInEditMode);
		Assert.False(args.CanExecute);

		Assert.True(args.ActiveDocument.getNativeObjectAsDocument() == document);
	}

	[Fact]
	public void BeforeExecutedAndExecutedArgumentsNameTheirOwnDocuments()
	{
		Document* before = Host.NewDocument();
		Document* after = Host.NewDocument();

		// Two documents make sure each argument kind reads the document from its own block rather
		// than sharing one.
		var beforeArgs = new BeforeExecutedEventArgsProxy(Host.NewEventArgs<BeforeExecutedEventArgs>(before));
		var afterArgs = new ExecutedEventArgsProxy(Host.NewEventArgs<ExecutedEventArgs>(after));

		Assert.True(beforeArgs.ActiveDocument.getNativeObjectAsDocument() == before);
		Assert.True(afterArgs.ActiveDocument.getNativeObjectAsDocument() == after);
	}
}
