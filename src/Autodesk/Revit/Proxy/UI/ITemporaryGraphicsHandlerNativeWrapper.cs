namespace Autodesk.Revit.Proxy.UI
{
   // Summary:
   //      Implements the Autodesk.Revit.UI.IExternalTemporaryGraphicsHandler.
   //      This class allows an object passed in from C++ to behave like
   //      a managed wrapper, disposing and finalizing properly.
   internal class ITemporaryGraphicsHandlerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, ITemporaryGraphicsHandlerBase
   {
      /// <summary>
      /// Releases native state and then suppresses finalization, so the finalizer cannot release
      /// the same state a second time.
      /// </summary>
      private void ReleaseOnDispose()
      {
         ReleaseUnmanagedResources(true);
         System.GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Finalizer path: passes false so overrides know they must not touch other managed objects.
      /// </summary>
      private void ReleaseOnFinalize()
      {
         ReleaseUnmanagedResources(false);
      }

      protected virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
      {
      }

      /// <summary>
      /// Both branches run the base cleanup in a finally block, so a throwing release in this class
      /// never skips the base class's own release.
      /// </summary>
      protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
      {
         if (disposing) {
            try {
               ReleaseOnDispose();
            }
            finally {
               base.Dispose(true);
            }
         } else {
            try {
               ReleaseOnFinalize();
            }
            finally {
               base.Dispose(false);
            }
         }
      }
   }
}  // end of Autodesk.Revit.Proxy.UI
