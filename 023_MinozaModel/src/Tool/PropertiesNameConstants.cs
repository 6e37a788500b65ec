/*
 * Collects, as shared string constants, the property names given as PropertyChanged event
 * arguments.
 */
namespace Minoza.Model.Tool
{
    /// <summary>
    /// PropertyChanged event argument names.
    /// </summary>
    public static class PropertiesNameConstants
    {
        /// <summary>
        /// Each nameof yields the constant's own identifier, so Value equals "Value"; renaming a
        /// constant changes the string it carries.
        /// </summary>
        public const string Value = nameof(Value);

        public const string Minimum = nameof(Minimum);
        public const string Maximum = nameof(Maximum);
        public const string IsReadOnly = nameof(IsReadOnly);
        public const string AvailableValues = nameof(AvailableValues);

        public const string Unit = nameof(Unit);

        public const string Color = nameof(Color);
    }
}
