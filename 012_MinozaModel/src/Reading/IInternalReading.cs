using BaseUtil.Net.Unit;
using System.Collections.Generic;

namespace Minoza.Model.Reading
{
    using Minoza.Model.Tool;

    /// <summary>
    /// Adds the unconverted source value and unit, and the possible descriptors, to the public
    /// reading.
    /// </summary>
    internal interface IInternalReading : IReading, ISkinnyNumericProperty<double>
    {
        /// <summary>
        /// The base value of the reading (in meters, seconds or percent).
        /// </summary>
        double SourceValue { get; }

        /// <summary>
        /// The base unit of the reading (metric, us or percent).
        /// </summary>
        UnitType SourceUnit { get; }

        /// <summary>
        /// If there is several way to obtain the same reading, it will have all the
        /// ReadingDescriptors matching that the system can use.
        /// </summary>
        IReadOnlyList<ReadingDescriptor> ReadingDescriptors { get; }
    }
}
