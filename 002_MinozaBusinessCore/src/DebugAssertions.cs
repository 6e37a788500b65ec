using System.Diagnostics;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Checks made in debug builds only.
    /// </summary>
    internal static class DebugAssertions
    {
        /// <summary>
        /// Asserts that the value is a <typeparamref name="T"/> (a null value is not).
        /// </summary>
        [Conditional("DEBUG")]
        public static void AssertTypeOf<T>(object value)
        {
            Debug.Assert(value is T, $"Expected a {typeof(T).Name}, got {value?.GetType().Name ?? "null"}.");
        }
    }
}
