/*
 * Carries only an exception type; AllowMultiple lets a single member list several types.
 */
using System;

namespace Minoza.Model
{
    /// <summary>
    /// Documents the exception a member throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = true)]
    internal sealed class ThrowsExceptionAttribute : Attribute
    {
        public ThrowsExceptionAttribute(Type exceptionType)
        {
            ExceptionType = exceptionType;
        }

        public Type ExceptionType { get; }
    }
}
