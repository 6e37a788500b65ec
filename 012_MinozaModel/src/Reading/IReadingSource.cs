using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System.Collections.Generic;

namespace Minoza.Model.Reading
{
    /// <summary>
    /// Provides definition on available reading.
    /// </summary>
    public interface IReadingSource
    {
        /// <summary>
        /// Provides a mapping from a measurement mode to the list of available readings.
        /// </summary>
        /// <remarks>Prefer MeasurementModeDefinition.* rather than specifying raw strings.</remarks>
        [System.Obsolete("use MeasurementModes/GetReadingsByMeasurementMode/GetMeasurementModeDefinition")]
        IDictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByMeasurementMode();

        /// <summary>
        /// Provides a mapping from a reading category to the list of available readings.
        /// </summary>
        /// <remarks>Prefer ReadingCategoryDefinition.* rather than specifying raw strings.</remarks>
        [System.Obsolete("use ReadingCategories/GetReadingsByCategory/GetReadingCategoryDefinition")]
        IDictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByCategory();

        /// <summary>
        /// Available measurement modes (e.g.: UT_Mode, UT_TFM_Mode).
        /// </summary>
        ICollection<string> MeasurementModes { get; }

        /// <summary>
        /// Available readings category.
        /// </summary>
        ICollection<string> ReadingCategories { get; }

        /// <summary>
        /// Available readings.
        /// </summary>
        ICollection<ReadingType> Readings { get; }

        /// <summary>
        /// Get a list of readings from specified measurement mode definition.
        /// </summary>
        /// <param name="measurementMode">The measurement mode to fetch readings from.</param>
        /// <return>The list of readings.</return>
        ICollection<ReadingType> GetReadingsByMeasurementMode(string measurementMode);

        /// <summary>
        /// Get a list of readings from specified reading category definition.
        /// </summary>
        /// <param name="readingCategory">The reading category to fetch readings from.</param>
        /// <return>The list of readings.</return>
        ICollection<ReadingType> GetReadingsByCategory(string readingCategory);

        /// <summary>
        /// Looks up the full definition from a measurement mode name listed in MeasurementModes.
        /// </summary>
        MeasurementModeDefinition GetMeasurementModeDefinition(string measurementMode);

        /// <summary>
        /// Looks up the full definition from a category name listed in ReadingCategories.
        /// </summary>
        ReadingCategoryDefinition GetReadingCategoryDefinition(string readingCategory);

        /// <summary>
        /// Without arguments the definition uses no thickness source and the phased-array
        /// technology.
        /// </summary>
        ReadingDefinition GetReadingDefinition(ReadingType reading, IThicknessSource thicknessSource = null, Technology technology = Technology.PhasedArrayUltrasound);
        /// <summary>
        /// TFM overload; the mode picks the definition instead of thickness source and technology.
        /// </summary>
        ReadingDefinition GetReadingDefinition(ReadingType reading, TfmMode tfmMode);

        /// <summary>
        /// Same defaults as GetReadingDefinition: no thickness source and phased-array technology.
        /// </summary>
        string GetReadingName(ReadingType reading, IThicknessSource thicknessSource = null, Technology technology = Technology.PhasedArrayUltrasound);

        /// <summary>
        /// TFM overload of the name lookup.
        /// </summary>
        string GetReadingName(ReadingType reading, TfmMode tfmMode);
    }
}
