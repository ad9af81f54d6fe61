/*
 * Checks that UIControlledApplicationProxy returns the UI application it was built with, creates a
 * fresh ControlledApplicationProxy on each read, and keeps a late-loading flag that starts false.
 */
using Autodesk.Revit.Proxy.ApplicationServices;
using Autodesk.Revit.Proxy.UI;
using Xunit;

public class UIControlledApplicationTests
{
	[Fact]
	public void GivesTheUIApplicationANewControlledApplicationEachReadAndTheLateLoadFlag()
	{
		var application = new ApplicationProxy();
		var uiApplication = new UIApplicationProxy(application);
		var startup = new UIControlledApplicationProxy(uiApplication);

		Assert.Same(uiApplication, startup.getUIApplication());
		ControlledApplicationProxy first = startup.ControlledApplication;
		ControlledApplicationProxy second = startup.ControlledApplication;
		// The two reads are distinct objects, yet both wrap the same application.
		Assert.NotSame(first, second);
		Assert.Same(application, first.getApplication());
		Assert.Same(application, second.getApplication());

		Assert.False(startup.IsLateAddinLoading);
		startup.setIsLateAddinLoading(true);
		Assert.True(startup.IsLateAddinLoading);
	}
}
