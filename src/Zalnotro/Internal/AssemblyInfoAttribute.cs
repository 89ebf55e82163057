/*
 * Declares an internal attribute whose one string argument the constructor ignores.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalnotro.Internal
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
