namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal static class StringExtensions
    {
        /// <summary>
        /// The extension form of string.IsNullOrEmpty.
        /// </summary>
        internal static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
