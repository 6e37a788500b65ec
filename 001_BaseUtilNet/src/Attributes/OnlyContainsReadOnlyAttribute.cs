using System;

namespace BaseUtil.Net.Attributes
{
    /// <summary>
    /// Marks a generic parameter whose instances are expected to be read-only (immutable) types.
    /// </summary>
    [AttributeUsage(AttributeTargets.GenericParameter)]
    public sealed class OnlyContainsReadOnlyAttribute : Attribute
    {
    }
}
