/*
 * Declares seven identically shaped assembly-level attributes, each named
 * CppInlineNamespaceAttribute and kept apart only by its own nested namespace under
 * vc.cppcli.attributes. Each takes a name string and may be applied to one assembly many times.
 */
using System;
using System.Runtime.CompilerServices;

namespace vc
{
   namespace cppcli
   {
      namespace attributes
      {
         namespace q
         {
            /// <summary>
            /// AllowMultiple lets one assembly carry several instances of this attribute, each with
            /// its own name argument.
            /// </summary>
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               /// <summary>
               /// The name is not stored in any field; it survives only as the recorded constructor
               /// argument, readable through attribute metadata such as CustomAttributeData.
               /// </summary>
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
         namespace i
         {
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
         namespace z
         {
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
         namespace g
         {
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
         namespace w
         {
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
         namespace aa
         {
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
         namespace k
         {
            [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
            internal class CppInlineNamespaceAttribute : Attribute
            {
               /// <summary>
               /// Has the same shape as the six declarations above; they share no base beyond
               /// Attribute, so editing one leaves the others unchanged.
               /// </summary>
               public CppInlineNamespaceAttribute(string name) { }
            }
         }
      }
   }
}
