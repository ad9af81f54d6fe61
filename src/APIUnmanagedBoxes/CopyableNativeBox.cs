/*
 * An 8-byte opaque value whose single field only reserves space. Both static helpers reinterpret
 * its address as a NativeBoxView pointer and forward to Module1's destroy and copy routines.
 */
namespace APIUnmanagedBoxes
{
   // Provides copy and destroy operations for the native box value.
   [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
   [System.Runtime.CompilerServices.NativeCppClass]
   internal struct CopyableNativeBox
   {
      private long m_storage;

      [System.Runtime.CompilerServices.SpecialName]
      public static unsafe void Destroy(CopyableNativeBox* instance) {
         Module1.DestroyBox((NativeBoxView*)instance);
      }

      [System.Runtime.CompilerServices.SpecialName]
      public static unsafe void CopyFrom(CopyableNativeBox* instance, CopyableNativeBox* otherInstance){
         // A null destination skips the copy, while the source pointer is passed on unchecked.
         if (instance != null) {
            Module1.CopyBox((NativeBoxView*)instance, (NativeBoxView*)otherInstance);
         }
      }
   }
}  // end of APIUnmanagedBoxes
