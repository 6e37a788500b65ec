namespace Minoza.BusinessCore
{
    /// <summary>
    /// Owner names given to the value builders.
    /// </summary>
    internal static class BuilderText
    {
        /// <summary>
        /// Values built in a constructor.
        /// </summary>
        public const string Constructor = ".ctor";
    }
}
