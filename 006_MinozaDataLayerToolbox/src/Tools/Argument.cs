/*
 * Guard helper for reference arguments; the attribute marks parameters that a method has checked
 * for null and carries no data.
 */
using System;

namespace Minoza.DataLayerToolbox.Tools
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
        public ValidatedNotNullAttribute()
        {
        }
    }

    public static class Argument
    {
        public static void ThrowIfNull<T>(T patente) where T : class
        {
            if (patente == null)
            {
                // The name reported is the type's name, e.g. String for a string argument.
                throw new ArgumentNullException(typeof(T).Name);
            }
        }
    }
}
