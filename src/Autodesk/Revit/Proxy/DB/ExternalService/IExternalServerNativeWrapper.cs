/*
 * Disposable base for the wrappers over natively implemented external servers: Dispose calls
 * Dispose(true) and suppresses finalization, the finalizer calls Dispose(false), and here the
 * virtual Dispose(bool) does nothing, so any cleanup belongs in overrides.
 */
namespace Autodesk.Revit.Proxy.DB.ExternalService
{
   // Summary:
   //      Base of the wrappers over external servers implemented natively.
   internal class IExternalServerNativeWrapper : System.IDisposable
   {
      internal IExternalServerNativeWrapper()
      {
      }

      #region Dispose pattern
      protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
      {
      }

      ~IExternalServerNativeWrapper()
      {
         Dispose(false);
      }

      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize(this);
      }
      #endregion
   }
}  // end of Autodesk.Revit.Proxy.DB.ExternalService
