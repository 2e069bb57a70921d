/*
 * Assembly-level attribute that takes a namespace name but stores nothing.
 */
using System;

namespace vc.cppcli.attributes.bg
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  internal class CppInlineNamespaceAttribute : Attribute
  {
    public CppInlineNamespaceAttribute(string name)
    {
    }
  }
}
