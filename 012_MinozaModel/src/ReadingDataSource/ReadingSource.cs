/*
 * Public entry point for reading definitions, backed by one XmlReadingAccessor that the
 * constructor builds from an embedded XML resource. Each member passes its arguments unchanged to
 * that accessor and returns its result. Callers can list readings, measurement modes and
 * categories. They can look up definitions and names by reading type, using either a thickness
 * source and technology or a TFM mode. The two methods that return dictionaries are marked
 * obsolete in favour of the per-key lookups.
 */
using System.Collections.Generic;
using System.Reflection;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.ReadingDataSource
{   
    /// <summary>
    /// Data source of readings
    /// </summary>
    public class ReadingSource : IReadingSource
    {
        /// <summary>
        /// Dotted resource name, passed to the reader together with this assembly and its resource
        /// manager.
        /// </summary>
        private const string XmlFilePath = "Minoza.Model.ReadingDataSource.Readings.xml";

        private readonly IReadingSource _source;

        public ReadingSource()
        {
            // Each ReadingSource creates its own reader here, and every member below forwards to
            // it.
            _source = new XmlReadingAccessor(XmlFilePath, Assembly.GetExecutingAssembly(), Resources.ResourceManager);
        }

        public ICollection<string> MeasurementModes => _source.MeasurementModes;

        public ICollection<string> ReadingCategories => _source.ReadingCategories;

        public ICollection<ReadingType> Readings => _source.Readings;


        public MeasurementModeDefinition GetMeasurementModeDefinition(string measurementMode)
        {
            return _source.GetMeasurementModeDefinition(measurementMode);
        }

        public ICollection<ReadingType> GetReadingsByCategory(string readingCategory)
        {
            return _source.GetReadingsByCategory(readingCategory);
        }

        public ReadingCategoryDefinition GetReadingCategoryDefinition(string readingCategory)
        {
            return _source.GetReadingCategoryDefinition(readingCategory);
        }

        /// <summary>
        /// With the default arguments, a call that gives only a reading type asks for conventional
        /// ultrasound with no thickness source.
        /// </summary>
        public ReadingDefinition GetReadingDefinition(ReadingType reading, IThicknessSource thicknessSource = null, Technology technology = Technology.ConventionalUltrasound)
        {
            return _source.GetReadingDefinition(reading, thicknessSource, technology);
        }

        /// <summary>
        /// Overload for total focusing method readings, keyed by TFM mode instead of a thickness
        /// source and technology.
        /// </summary>
        public ReadingDefinition GetReadingDefinition(ReadingType reading, TfmMode tfmMode)
        {
            return _source.GetReadingDefinition(reading, tfmMode);
        }

        /// <summary>
        /// The Obsolete attribute makes the compiler warn at each call site, showing the message as
        /// written.
        /// </summary>
        [System.Obsolete("use MeasurementModes/GetReadingsByMeasurementMode/GetMeasurementModeDefinition")]       
        public IDictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByCategory()
        {
            return _source.GetReadingDefinitionsByCategory();
        }

        [System.Obsolete("use ReadingCategories/GetReadingsByCategory/GetReadingCategoryDefinition")]
        public IDictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByMeasurementMode()
        {
            return _source.GetReadingDefinitionsByMeasurementMode();
        }

        /// <summary>
        /// Takes the same default arguments as GetReadingDefinition, so a name and a definition can
        /// be asked for with identical arguments.
        /// </summary>
        public string GetReadingName(ReadingType reading, IThicknessSource thicknessSource = null, Technology technology = Technology.ConventionalUltrasound)
        {
            return _source.GetReadingName(reading, thicknessSource, technology);
        }

        public string GetReadingName(ReadingType reading, TfmMode tfmMode)
        {
            return _source.GetReadingName(reading, tfmMode);
        }

        /// <summary>
        /// Lists the reading types of one measurement mode. This is one of the per-key lookups
        /// named in the obsolete messages above.
        /// </summary>
        public ICollection<ReadingType> GetReadingsByMeasurementMode(string measurementMode)
        {
            return _source.GetReadingsByMeasurementMode(measurementMode);
        }
    }
}
