using System.Collections.Generic;

namespace Minoza.Model.Reading
{
    /// <summary>
    /// ICalibrationReadingSetter provides methods to set the current readings.
    /// </summary>
    internal interface ICalibrationReadingsSetter
    {
        /// <summary>
        /// Replaces the current readings with the given types.
        /// </summary>
        void SetCurrentReadings(IReadOnlyList<ReadingType> readings);
    }
}
