namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Extension form of <see cref="NumericHelper.IsNumeric"/>.
    /// </summary>
    public static class NumericExtensions
    {
        public static bool IsNumeric<T>(this T value) => NumericHelper.IsNumeric(value);
    }
}
