using System.Collections.Generic;

namespace Minoza.Model.Reading
{
    /// <summary>
    /// One reading type may map to several descriptors.
    /// </summary>
    internal interface IReadingDescriptorFactory
    {
        /// <summary>
        /// Create a list of supported reading descriptor from reading type.
        /// </summary>
        /// <param name="readingType">The reading type to create.</param>
        /// <returns>The list of supported descriptors</returns>
        IReadOnlyList<ReadingDescriptor> Create(ReadingType readingType);
    }
}
