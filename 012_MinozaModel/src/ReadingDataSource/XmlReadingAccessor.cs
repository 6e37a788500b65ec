/*
 * Answers queries about measurement modes, reading categories and readings by loading them once,
 * through XmlSerializer, into dictionaries keyed by mode type string, category type string and
 * ReadingType. The constructor must create the serializer before the three Initialize calls, which
 * fill the readonly fields through out parameters. After that every lookup is a dictionary read,
 * and an unknown key throws KeyNotFoundException. Reading names are stored as templates. When a
 * thickness source or TFM mode is given, the name is rebuilt from localized modifier text chosen
 * by the gate measures and set on a Clone of the stored definition.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using TechModel = Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.ReadingDataSource
{
    public class XmlReadingAccessor : IReadingSource
    {
        #region Fields

        /// <summary>
        /// Resource keys for the text that fills a reading name's {0} placeholder;
        /// GetLocalizedString returns the key itself when no text is found.
        /// </summary>
        private const string ModifierMaxPeakPercent = "Source_MaxPeak_Percent";
        private const string ModifierFirstPeakPercent = "Source_FirstPeak_Percent";
        private const string ModifierMaxEdgePosition = "Source_MaxEdge";
        private const string ModifierFirstPeakPosition = "Source_FirstPeak";
        private const string ModifierMaxPeakPosition = "Source_MaxPeak";
        private const string ThicknessFormat = "Source_Format";
        /// <summary>
        /// Formatted with a measure's Gate value to build a per-gate resource key, which
        /// GetThicknessMeasureModifier follows with that measure's position text.
        /// </summary>
        private const string GateModifierFormat = "Gate_{0}_Modifier";

        /// <summary>
        /// Depth readings on gates 1 and 2. When a second measure exists, the combined thickness
        /// text replaces their name outright instead of being formatted into the stored template.
        /// </summary>
        private static readonly List<ReadingType> SynchronizedPositions = new List<ReadingType> { ReadingType.SourceDepthOnGate1, ReadingType.SourceDepthOnGate2 };
        private readonly ResourceManager _resourceManager;
        private readonly XmlSerializer _serializer;

        /// <summary>
        /// Keyed by each mode's Type string; _readingsByMode shares those keys and keeps each
        /// mode's readings in the order the XML lists them.
        /// </summary>
        private readonly Dictionary<string, MeasurementModeDefinition> _measurementModes;
        private readonly Dictionary<string, List<ReadingType>> _readingsByMode;

        private readonly Dictionary<string, ReadingCategoryDefinition> _readingCategories;
        /// <summary>
        /// Its keys come only from the categories each reading names. It can therefore hold
        /// categories missing from _readingCategories, and it lacks any defined category that no
        /// reading names.
        /// </summary>
        private readonly Dictionary<string, List<ReadingType>> _readingsByCategory;

        /// <summary>
        /// Holds the stored definitions, whose Name is the localized template; GetReadingDefinition
        /// hands out clones with a rebuilt name instead.
        /// </summary>
        private readonly Dictionary<ReadingType, ReadingDefinition> _readings;

        #endregion Fields

        #region IReadingSource Members

        public ICollection<string> MeasurementModes => _measurementModes.Keys;

        public ICollection<string> ReadingCategories => _readingCategories.Keys;

        public ICollection<ReadingType> Readings => _readings.Keys;

        #endregion IReadingSource Members

        #region Constructors

        public XmlReadingAccessor(string path, Assembly executingAssembly, ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
            _serializer = new XmlSerializer(resourceManager, executingAssembly, path);

            // Must run after _serializer is assigned, since each Initialize method reads from it.
            // The three calls share no data, so their relative order does not matter.
            InitializeMeasurementModes(out _measurementModes, out _readingsByMode);
            InitializeReadingCategories(out _readingCategories);
            InitializeReadings(out _readings, out _readingsByCategory);
        }

        #endregion Constructors

        #region IReadingDefinitionSource Members

        public IDictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByMeasurementMode()
        {
            var readingsByMode = new Dictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>>();

            foreach (var measurementModeType in _measurementModes.Keys)
            {
                // Every reading a mode lists must have a definition; otherwise the _readings
                // indexer throws KeyNotFoundException.
                var readingsOfCurrentMode = _readingsByMode[measurementModeType]
                    .Select(reading => _readings[reading])
                    .ToList();
                readingsByMode.Add(_measurementModes[measurementModeType], readingsOfCurrentMode);
            }

            return readingsByMode;
        }

        public IDictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByCategory()
        {
            var readingsByCategory = new Dictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>>();

            foreach (var categoryType in _readingCategories.Keys)
            {
                // Throws KeyNotFoundException for a defined category that no reading names,
                // because _readingsByCategory only gets keys from readings.
                var readingsOfCurrentCategory = _readingsByCategory[categoryType]
                    .Select(reading => _readings[reading])
                    .ToList();
                readingsByCategory.Add(_readingCategories[categoryType], readingsOfCurrentCategory);
            }

            return readingsByCategory;
        }

        public ICollection<ReadingType> GetReadingsByMeasurementMode(string measurementMode)
        {
            // Returns the stored list itself, so adding or removing through the returned
            // collection changes what later calls see.
            return _readingsByMode[measurementMode];
        }

        public ICollection<ReadingType> GetReadingsByCategory(string readingCategory)
        {
            return _readingsByCategory[readingCategory];
        }

        public MeasurementModeDefinition GetMeasurementModeDefinition(string measurementMode)
        {
            return _measurementModes[measurementMode];
        }

        public ReadingCategoryDefinition GetReadingCategoryDefinition(string readingCategory)
        {
            return _readingCategories[readingCategory];
        }

        public ReadingDefinition GetReadingDefinition(ReadingType reading, IThicknessSource thicknessSource = null, TechModel.Technology technology = TechModel.Technology.ConventionalUltrasound)
        {
            // Name is formatted according to the default GateSource, which may be changed if the default GateSource is disabled.
            // To solve it, the name is formatted according to the GateSource in argument, specified by the user.
            // Then a new readingDefinition is created with the modified name.
            var readingDefinition = _readings[reading].Clone();
            // Only the clone's Name is set here; the entry in _readings keeps its template name
            // for later calls.
            readingDefinition.Name = GetReadingName(reading, thicknessSource, technology);

            return readingDefinition;
        }

        public ReadingDefinition GetReadingDefinition(ReadingType reading, TfmMode tfmMode)
        {
            // Name is formatted according to the default TFM mode.
            // To solve it, the name is formatted according to the TFM mode in argument, specified by the user.
            // A new readingDefinition is created with the modified name.
            var readingDefinition = _readings[reading].Clone();
            readingDefinition.Name = GetReadingName(reading, tfmMode);

            return readingDefinition;
        }

        public string GetReadingName(ReadingType reading, IThicknessSource thicknessSource = null, TechModel.Technology technology = TechModel.Technology.ConventionalUltrasound)
        {
            // Under full matrix capture, IndexA always gets its plain localized caption, whatever
            // thicknessSource holds, so no modifier is applied.
            if (technology == TechModel.Technology.FullMatrixCaptureUltrasound && reading == ReadingType.IndexA)
            {
                return GetLocalizedString("Reading_IndexA_Caption");
            }

            // Without a thickness source, the stored name is returned as loaded, with no modifier
            // formatted into it.
            return thicknessSource != null
                ? GetFormattedReadingName(reading, thicknessSource)
                : _readings[reading].Name;
        }

        public string GetReadingName(ReadingType reading, TfmMode tfmMode)
        {
            return GetFormattedReadingName(reading, tfmMode);
        }

        private string GetFormattedReadingName(ReadingType reading, TfmMode tfmMode)
        {
            // Delay-and-sum keeps the stored name; any other mode looks up a separate caption key.
            // Example: SourceAmplitudePercentOnGate1 gives the key
            // Reading_SourceAmplitudeCoherenceOnGate1_Caption, and that key itself is returned if
            // no resource text exists.
            if (tfmMode == TfmMode.DelayAndSum)
            {
                return _readings[reading].Name;
            }

            return GetLocalizedString($"Reading_{reading}_Caption".Replace("Percent", "Coherence"));
        }

        private string GetFormattedReadingName(ReadingType reading, IThicknessSource thicknessSource)
        {
            // Checked up front for every reading, even readings that end up with no modifier;
            // Measure2 may be null.
            if (thicknessSource.Measure1 == null)
            {
                throw new System.ArgumentNullException("Measure1", "Cannot apply format without a first measure.");
            }

            var modifier = string.Empty;

            // Percent readings are neither position readings nor SourceThickness, so the later
            // branches never overwrite this value.
            if (IsReadingPercent(reading))
            {
                modifier = GetPercentModifier(thicknessSource.Measure1);
            }

            if (IsReadingPosition(reading))
            {
                // Example: SourceDepthOnGate1 with both measures gets the two-measure thickness
                // text. SourceDepthOnGate3, or gate 1 with only Measure1, gets Measure1's position
                // text alone.
                if (thicknessSource.Measure2 != null && SynchronizedPositions.Contains(reading))
                {
                    modifier = GetThicknessModifier(thicknessSource);
                }
                else
                {
                    modifier = GetPositionModifier(thicknessSource.Measure1);
                }
            }
            else if (reading == ReadingType.SourceThickness)
            {
                modifier = GetThicknessModifier(thicknessSource);
            }

            // Synchronized readings with two measures return the modifier as the whole name. All
            // others format it into the stored template, and readings that match no branch format
            // in an empty string.
            return (SynchronizedPositions.Contains(reading) && thicknessSource.Measure2 != null)
                ? modifier
                : string.Format(_readings[reading].Name, modifier);
        }

        #region Modifier format

        private string GetPercentModifier(IThicknessMeasure measure)
        {
            // Highest selects the max-peak text; any other PeakType selects the first-peak text.
            return GetLocalizedString(measure.PeakType == GatePeakType.Highest ? ModifierMaxPeakPercent : ModifierFirstPeakPercent);
        }

        private string GetPositionModifier(IThicknessMeasure measure)
        {
            // Crossing maps to the max-edge text whatever the peak type; Peak maps by peak type;
            // any other combination yields an empty string.
            if (measure.Event == GateEventType.Crossing)
            {
                return GetLocalizedString(ModifierMaxEdgePosition);
            }

            if (measure.Event == GateEventType.Peak && measure.PeakType == GatePeakType.First)
            {
                return GetLocalizedString(ModifierFirstPeakPosition);
            }

            if (measure.Event == GateEventType.Peak && measure.PeakType == GatePeakType.Highest)
            {
                return GetLocalizedString(ModifierMaxPeakPosition);
            }

            return string.Empty;
        }

        private string GetThicknessModifier(IThicknessSource thicknessSource)
        {
            // With one measure, the result is just that measure's gate-and-position text, without
            // the Source_Format wrapper.
            if (thicknessSource.Measure2 == null)
            {
                return GetThicknessMeasureModifier(thicknessSource.Measure1);
            }

            var thicknessModifier1 = GetThicknessMeasureModifier(thicknessSource.Measure1);
            var thicknessModifier2 = GetThicknessMeasureModifier(thicknessSource.Measure2);

            // The localized Source_Format text receives Measure1's text as {0} and Measure2's text
            // as {1}.
            return string.Format(GetLocalizedString(ThicknessFormat), thicknessModifier1, thicknessModifier2);
        }

        private string GetThicknessMeasureModifier(IThicknessMeasure measure)
        {
            // Concatenates the localized gate label with the position text; an event with no
            // matching position text leaves only the gate label.
            return GetLocalizedString(string.Format(GateModifierFormat, measure.Gate)) + GetPositionModifier(measure);
        }

        private static bool IsReadingPercent(ReadingType reading)
        {
            switch (reading)
            {
                case ReadingType.SourceAmplitudePercentOnGate1:
                case ReadingType.SourceAmplitudePercentOnGate2:
                case ReadingType.IndexAIndicationAmplitudePercent:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsReadingPosition(ReadingType reading)
        {
            // Readings that take a position modifier (max edge, first peak or max peak); the two
            // synchronized readings may get the thickness text instead.
            return
                reading == ReadingType.SourceDepthOnGate1 ||
                reading == ReadingType.SourceDepthOnGate2 ||
                reading == ReadingType.SourceDepthOnGate3 ||
                reading == ReadingType.SourceProjectedDepthOnGate1 ||
                reading == ReadingType.SourceProjectedDepthOnGate2 ||
                reading == ReadingType.SourceProjectedDepthOnGate3 ||
                reading == ReadingType.SourceProjectedDepthOnGate4 ||
                reading == ReadingType.SourceSkipOnGate1 ||
                reading == ReadingType.SourceSkipOnGate2 ||
                reading == ReadingType.SourceSkipOnGate3 ||
                reading == ReadingType.SourceSkipOnGate4 ||
                reading == ReadingType.IndexA ||
                reading == ReadingType.IndexABIndicationDepth ||
                reading == ReadingType.Tofd ||
                reading == ReadingType.TofdForBackWallIndication ||
                reading == ReadingType.BackWallIndicationDepth ||
                reading == ReadingType.BackWallIndicationProjectedDepth ||
                reading == ReadingType.FrontSurfaceIndicationCenterOfGravityDepth;
        }

        #endregion Modifier format

        #endregion Reading Definitions

        #region Initialization Files

        private void InitializeMeasurementModes(out Dictionary<string, MeasurementModeDefinition> measurementModes, out Dictionary<string, List<ReadingType>> readingsByMode)
        {
            measurementModes = new Dictionary<string, MeasurementModeDefinition>();
            readingsByMode = new Dictionary<string, List<ReadingType>>();

            var readingsByModes = _serializer.ExtractMeasurementModes();

            // Initialization of the dictionaries for measurement modes
            foreach (var modeDefinition in readingsByModes.Keys)
            {
                // Dictionary.Add throws ArgumentException if two modes in the XML share a Type.
                measurementModes.Add(modeDefinition.Type, modeDefinition);
                readingsByMode.Add(modeDefinition.Type, readingsByModes[modeDefinition]);
            }
        }

        private void InitializeReadingCategories(out Dictionary<string, ReadingCategoryDefinition> readingCategories)
        {
            var categories = _serializer.ExtractCategories();

            // Initialization of the dictionaries for reading categories
            readingCategories = categories
                .ToDictionary(readingCategoryDefinition => readingCategoryDefinition.Type);
        }

        private void InitializeReadings(out Dictionary<ReadingType, ReadingDefinition> readings,
                                        out Dictionary<string, List<ReadingType>> readingsByCategory)
        {
            readings = new Dictionary<ReadingType, ReadingDefinition>();
            readingsByCategory = new Dictionary<string, List<ReadingType>>();

            var readingDefinitions = _serializer.ExtractReadingDefinitions();
            foreach (var reading in readingDefinitions.Keys)
            {
                // A ReadingType defined twice in the XML makes Add throw ArgumentException.
                readings.Add(reading.Type, reading);

                AddReadingByCategory(readingsByCategory, reading.Type, readingDefinitions[reading]);
            }
        }

        private static void AddReadingByCategory(IDictionary<string, List<ReadingType>> readingsByCategory,
                                                 ReadingType readingType, List<string> categories)
        {
            foreach (var category in categories)
            {
                List<ReadingType> readingTypesByCategory;
                // Creates a category's list the first time the category is seen and appends after
                // that; a reading that names the same category twice is appended twice.
                if (readingsByCategory.TryGetValue(category, out readingTypesByCategory))
                {
                    readingTypesByCategory.Add(readingType);
                }
                else
                {
                    readingTypesByCategory = new List<ReadingType> { readingType };
                    readingsByCategory.Add(category, readingTypesByCategory);
                }
            }
        }

        #endregion Initialization Files

        #region Localization

        private string GetLocalizedString(string key)
        {
            var localizedString = _resourceManager.GetString(key, System.Globalization.CultureInfo.CurrentUICulture);
            // ResourceManager returns null for a missing key, so both null and empty text fall
            // back to the key, which shows the raw key instead of failing.
            return string.IsNullOrEmpty(localizedString) ? key : localizedString;
        }

        #endregion Localization
    }
}
