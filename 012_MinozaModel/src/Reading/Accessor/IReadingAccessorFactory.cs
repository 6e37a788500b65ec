namespace Minoza.Model.Reading.Accessor
{
    /// <summary>
    /// Provides a mechanism to initialize a reading accessor from a reading type.
    /// </summary>
    internal interface IReadingAccessorFactory
    {
        /// <summary>
        /// Initialize a new instance of reading accessor from reading type.
        /// </summary>
        /// <param name="readingType">The reading type to initialize.</param>
        /// <returns>The new instance of the reading accessor or null if the conversion is not available.</returns>
        ReadingAccessor CreateReadingAccessor(ReadingType readingType);
    }
}
