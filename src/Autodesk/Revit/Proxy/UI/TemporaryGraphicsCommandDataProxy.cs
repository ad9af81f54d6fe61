using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB.ExternalService;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.UI
{
   // Summary:
   //      Implements the Autodesk.Revit.UI.TemporaryGraphicsCommandData,
   //      but uses native C++ pointers to store objects rather than the
   //      managed smart pointers. 
   internal class TemporaryGraphicsCommandDataProxy : IExternalDataBase, System.IDisposable
   {
      /// <summary>
      /// Owned native object, deleted by this proxy; null when the proxy only refers to an object
      /// through the weak pointer.
      /// </summary>
      protected unsafe global::TemporaryGraphicsCommandData* m_pOwnedObject;

      /// <summary>
      /// Weak reference used when the native object is owned elsewhere; it is consulted only when
      /// m_pOwnedObject is null.
      /// </summary>
      protected readonly WeakPointerHandle m_wpRefObject;

      internal unsafe TemporaryGraphicsCommandDataProxy(global::TemporaryGraphicsCommandData* pObject, [MarshalAs(UnmanagedType.U1)] bool owned)
      {
         m_wpRefObject = new WeakPointerHandle();
         if (owned) {
            m_pOwnedObject = pObject;
         } else {
            m_wpRefObject.assign(pObject);
         }
      }

      #region Dispose pattern
      /// <summary>
      /// Deletes the owned object directly only on Dispose; from a finalizer it hands the object to
      /// the hospice, deletes it only on the main thread (IsMainThread), and otherwise does not
      /// release it.
      /// </summary>
      internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         var pObject = m_pOwnedObject;
         if (pObject != null)
         {
            if (disposing)
            {
               // Called from the Dispose() function, we are guaranteed that it
               // is safe to delete the wrapped class.
               global::Module1.DestroyTemporaryGraphicsCommandData(pObject);
               global::Module1.delete(pObject, (ulong)sizeof(global::TemporaryGraphicsCommandData));
            }
            // If we are within a finalizer, the object is handed over to the
            // discarded objects hospice, which deletes it later.
            else if (global::Module1.GetApplication() != null)
            {
               global::DiscardedObjectsHospice* pHospice = global::Module1.GetDiscardedObjectsHospice(global::Module1.GetApplication());
               global::Module1.AddToHospice(pHospice, m_pOwnedObject);
            }
            else if (global::Module1.IsMainThread())
            {
               global::Module1.DestroyTemporaryGraphicsCommandData(pObject);
               global::Module1.delete(pObject, (ulong)sizeof(global::TemporaryGraphicsCommandData));
            }

            // Clearing the pointer makes later calls no-ops and makes getValidObject fall back to
            // the weak reference.
            m_pOwnedObject = null;
         }
      }

      private void ReleaseOnDispose()
      {
         ReleaseUnmanagedResources(true);
         // This object will be cleaned up by the Dispose method.
         // Therefore, you should call GC.SupressFinalize to
         // take this object off the finalization queue
         // and prevent finalization code for this object
         // from executing a second time.
         System.GC.SuppressFinalize(this);
      }

      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            try
            {
               ReleaseOnDispose();
            }
            finally
            {
               // The weak handle is disposed in finally, so it is released even if deleting the
               // owned object throws.
               m_wpRefObject.Dispose();
            }
         } else {
            // The weak handle is not touched here; it is a separate finalizable object with its
            // own cleanup.
            ReleaseUnmanagedResources(false);
         }
      }

      ~TemporaryGraphicsCommandDataProxy()
      {
         Dispose(false);
      }

      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize(this);
         System.GC.KeepAlive(this);
      }
      #endregion

      #region IExternalDataBase Members

      // Summary:
      //      Identifies if the object refers to a valid object inside Revit.
      public unsafe bool IsValidObject
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // Valid when the proxy owns an object or the weak reference still resolves.
            var retValue = this.m_pOwnedObject != null || this.m_wpRefObject.isValid();
            System.GC.KeepAlive(this);
            return retValue;
         }
      }
      #endregion

      protected unsafe global::TemporaryGraphicsCommandData* getValidObject()
      {
         // Owned pointer takes priority; the weak pointer path may throw on its own when the
         // target is gone.
         var pObject = this.m_pOwnedObject != null ? this.m_pOwnedObject : m_wpRefObject.getValidPtr();

         // Any null result is reported as a disposed object, whichever path produced it.
         if (pObject == null)
         {
            const string message = "Cannot access disposed object of type TemporaryGraphicsCommandData.";
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy(
               "F:\\Ship_4_0\\2027_px64\\Source\\API\\APIUIAPI\\gensrc\\APITemporaryGraphicsCommandDataProxy.cpp", 
               163, 
               "Autodesk::Revit::Proxy::UI::TemporaryGraphicsCommandDataProxy::getValidObject"), message);
         }
         System.GC.KeepAlive(this);
         return pObject;
      }
      internal unsafe global::TemporaryGraphicsCommandData* getNativeObjectAsTemporaryGraphicsCommandData()
      {
         return this.getValidObject();
      }
   }
}  // end of Autodesk.Revit.Proxy.UI
