namespace Autodesk.Revit
{
   // Summary:
   //      Holds a weak pointer to a native TemporaryGraphicsCommandData object
   //      and releases it when disposed or finalized.
   internal class WeakPointerHandle : System.IDisposable
   {
      private unsafe ProxyHandle* m_weakPtr;

      internal unsafe WeakPointerHandle()
      {
         this.m_weakPtr = null;
      }

      /// <summary>
      /// Drops any previous weak pointer first, so calling assign twice does not leak the earlier
      /// handle.
      /// </summary>
      internal unsafe void assign(TemporaryGraphicsCommandData* pObject)
      {
         deleteWeakPointer();
         // Allocates an 8-byte native handle; a null pObject still yields a handle that refers to
         // nothing.
         ProxyHandle* pHandle = (ProxyHandle*)Module1.@new((ulong)sizeof(ProxyHandle));
         ProxyHandle* pNewHandle;
         bool constructed = false;
         try {
            if (pHandle != null) {
               ReferenceableClass* pReferenceable = pObject != null ? Module1.ToReferenceable((ReferenceableClass*)pObject) : null;
               Module1.InitProxyLink((ProxyLink*)pHandle, pReferenceable);
               pNewHandle = pHandle;
            } else {
               pNewHandle = null;
            }
            constructed = true;
         }
         finally {
            // Frees the raw allocation only when linking threw, so a partly built handle is not
            // leaked.
            if (!constructed) {
               Module1.delete(pHandle, (ulong)sizeof(ProxyHandle));
            }
         }
         this.m_weakPtr = pNewHandle;
      }

      internal unsafe bool isValid()
      {
         bool valid = this.m_weakPtr != null && Module1.GetLinkTarget((ProxyLink*)this.m_weakPtr) != null;
         System.GC.KeepAlive(this);
         return valid;
      }

      /// <summary>
      /// Throws through the validate calls when either the handle or the referenced native object
      /// is gone, instead of returning a dangling pointer.
      /// </summary>
      internal unsafe TemporaryGraphicsCommandData* getValidPtr()
      {
         Module1.validateManagedInstance(this.m_weakPtr);
         TemporaryGraphicsCommandData* pObject = (TemporaryGraphicsCommandData*)Module1.GetLinkTarget((ProxyLink*)this.m_weakPtr);
         Module1.validateNativeInstance(pObject);
         // Keeps this wrapper reachable until the pointer is read, so the finalizer cannot free
         // the handle mid-call.
         System.GC.KeepAlive(this);
         return pObject;
      }

      /// <summary>
      /// Safe to call repeatedly: a null handle is skipped, and the field is cleared even if the
      /// native delete throws.
      /// </summary>
      private unsafe void deleteWeakPointer()
      {
         try {
            ProxyHandle* h = this.m_weakPtr;
            if (h != null) {
               Module1.DestroyProxyHandle(h, 1u);
            }
         }
         finally {
            this.m_weakPtr = null;
         }
      }

      #region Dispose pattern
      /// <summary>
      /// Both paths only release the native handle, which is valid from a finalizer because no
      /// other managed object is touched.
      /// </summary>
      protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
      {
         if (disposing) {
            // Dispose managed resources.
            deleteWeakPointer();
         } else {
            // Dispose native resources.
            deleteWeakPointer();
         }
      }

      // Use C# destructor syntax for finalization code.
      ~WeakPointerHandle()
      {
         Dispose(false);
      }

      // Implement IDisposable.
      // Do not make this method virtual.
      // A derived class should not be able to override this method.
      public void Dispose()
      {
         Dispose(true);
         // This object will be cleaned up by the Dispose method.
         // Therefore, you should call GC.SupressFinalize to
         // take this object off the finalization queue
         // and prevent finalization code for this object
         // from executing a second time.
         System.GC.SuppressFinalize(this);
         // Keeps the object alive until SuppressFinalize has run, so the finalizer cannot start
         // during Dispose.
         System.GC.KeepAlive(this);
      }
      #endregion
   }
}  // end of Autodesk.Revit
