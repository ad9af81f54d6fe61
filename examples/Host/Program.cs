// Does the host application's part: makes the native objects through the stand-in in stubs/,
// hands them to the module's classes as the host would, drives each job once and prints what
// comes back.
using System;
using APIUnmanagedBoxes;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.ApplicationServices;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;

unsafe
{
	// Command event arguments.
	Document* document = Host.NewDocument();
	var canExecute = new CanExecuteEventArgsProxy(Host.NewEventArgs<CanExecuteEventArgs>(document));
	canExecute.CanExecute = true;
	canExecute.IsAllowedInEditMode = true;
	Console.WriteLine($"CanExecute={canExecute.CanExecute} IsChecked={canExecute.IsChecked} IsAllowedInEditMode={canExecute.IsAllowedInEditMode}");
	var executed = new ExecutedEventArgsProxy(Host.NewEventArgs<ExecutedEventArgs>(document));
	Console.WriteLine($"ActiveDocument is the host's document: {executed.ActiveDocument.getNativeObjectAsDocument() == document}");

	// Add-in start-up application.
	var startup = new UIControlledApplicationProxy(new UIApplicationProxy(new ApplicationProxy()));
	startup.setIsLateAddinLoading(true);
	Console.WriteLine($"IsLateAddinLoading={startup.IsLateAddinLoading} new ControlledApplication each read: {startup.ControlledApplication != startup.ControlledApplication}");

	// Temporary graphics command data, owned and host-owned.
	var owned = new TemporaryGraphicsCommandDataProxy(Host.NewTemporaryGraphicsCommandData(), true);
	owned.Dispose();
	TemporaryGraphicsCommandData* hostObject = Host.NewTemporaryGraphicsCommandData();
	var referring = new TemporaryGraphicsCommandDataProxy(hostObject, false);
	Console.WriteLine($"owned valid after Dispose: {owned.IsValidObject}; host-owned valid: {referring.IsValidObject}");
	Host.Delete(hostObject);
	try
	{
		referring.getNativeObjectAsTemporaryGraphicsCommandData();
	}
	catch (InvalidObjectExceptionProxy e)
	{
		Console.WriteLine($"after the host deleted it: {e.Message}");
	}

	// Bridge creator, registered by the module's start.
	Console.WriteLine($"bridge creator: {MapOfBridgeCreators.find(typeof(ITemporaryGraphicsHandlerBase))?.GetType().Name}");

	// Native value lifetime.
	CopyableNativeBox* source = Host.NewHolder<CopyableNativeBox>(42);
	CopyableNativeBox* copy = Host.NewHolder<CopyableNativeBox>(0);
	CopyableNativeBox.CopyFrom(copy, source);
	CopyableNativeBox.Destroy(source);
	Console.WriteLine($"copied box holds {Host.Held(copy)}, destroyed box holds {Host.Held(source)?.ToString() ?? "nothing"}");

	// Module helpers.
	Console.WriteLine($"HRESULT_FROM_WIN32(5)=0x{Module1.HRESULT_FROM_WIN32(5):X8}");

	// The exit list: runs last registered first when the process exits.
	Module1._atexit_m(&First);
	Module1._atexit_m(&Second);
	Console.WriteLine("exiting");
}

static void First() => Console.WriteLine("exit list: first registered, run last");

static void Second() => Console.WriteLine("exit list: second registered, run first");
