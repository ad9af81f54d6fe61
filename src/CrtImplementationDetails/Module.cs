/*
 * Declares the exception types this module can raise and a process-wide stack of shutdown
 * callbacks. ModuleUninitializer's static constructor creates a lock and then one instance. That
 * instance subscribes SingletonDomainUnload to both DomainUnload and ProcessExit of the current
 * domain. AddHandler pushes callbacks under the lock, and SingletonDomainUnload walks the stack
 * under the same lock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Threading;

namespace CrtImplementationDetails
{
   /// <summary>
   /// The protected constructor taking SerializationInfo lets this Serializable exception be
   /// rebuilt when deserialized; the same pattern repeats in the other two exception types.
   /// </summary>
   [Serializable]
   internal class Exception : System.Exception
   {
      protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
      public Exception (string message, System.Exception innerException) : base(message, innerException) { }
      public Exception (string message) : base(message) { }
   }

   [Serializable]
   internal class ModuleLoadException : System.Exception
   {
      protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
      public ModuleLoadException (string message, System.Exception innerException) : base(message, innerException) { }
      public ModuleLoadException (string message) : base(message) { }
      public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
   }

   internal class ModuleUninitializer : Stack
   {
      internal static ModuleUninitializer _ModuleUninitializer;
      private static object @lock;

      [System.Security.SecuritySafeCritical]
      internal void AddHandler(EventHandler handler)
      {
         // lockTaken stays false if Monitor.Enter fails, so the finally block only calls Exit on a
         // lock actually held.
         bool lockTaken = false;
         try {
            Monitor.Enter(@lock, ref lockTaken);
            // Prepares the delegate for a constrained execution region before it is stored,
            // matching the PrePrepareMethod unload path that later invokes it.
            RuntimeHelpers.PrepareDelegate(handler);
            this.Push(handler);
         }
         finally {
            if (lockTaken) {
               Monitor.Exit(@lock);
            }
         }
      }

      [System.Security.SecurityCritical]
      static ModuleUninitializer() {
         // Monitor.Enter throws on a null object, so the lock is assigned before the singleton
         // that uses it is created.
         @lock = new object();
         ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
      }

      [System.Security.SecuritySafeCritical]
      private ModuleUninitializer()
      {
         EventHandler handler = new EventHandler(this.SingletonDomainUnload);
         AppDomain.CurrentDomain.DomainUnload  += handler;
         AppDomain.CurrentDomain.ProcessExit += handler;
      }

      [System.Security.SecurityCritical]
      [System.Runtime.ConstrainedExecution.PrePrepareMethod]
      private void SingletonDomainUnload(Object source, EventArgs arguments)
      {
         bool lockTaken = false;
         try {
            Monitor.Enter(@lock, ref lockTaken);
            // Stack enumeration runs from the most recent push, so the last handler added runs
            // first; if one throws, the later ones are skipped but the finally still releases the
            // lock.
            foreach (EventHandler handler in (IEnumerable)this) {
               handler(source, arguments);
            }
         }
         finally {
            if (lockTaken) {
               Monitor.Exit(@lock);
            }
         }
      }
   }

   [Serializable]
   internal class OpenMPWithMultipleAppdomainsException : System.Exception
   {
      protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
      public OpenMPWithMultipleAppdomainsException () : base() { }
   }
}
