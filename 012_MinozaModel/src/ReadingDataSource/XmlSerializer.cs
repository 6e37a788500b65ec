/*
 * Reads one XML document from an assembly's embedded resource when constructed, and turns its
 * three sections into model objects for XmlReadingAccessor: measurement modes with their reading
 * lists, reading categories, and reading definitions with the categories each belongs to. Each
 * Extract method walks _root again, so a second call builds new objects. Names and descriptions
 * are not in the XML; they are looked up in the ResourceManager under keys built from each item's
 * Type, such as Mode_{Type}_Caption. A missing required element, or a value that does not parse,
 * throws during extraction.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System.Collections.Generic;

namespace Minoza.Model.ReadingDataSource
{
    internal class XmlSerializer
    {
        #region Constants

        /// <summary>
        /// Digit defaults used when the XML omits a value; inch precision defaults to one more than
        /// millimetre precision.
        /// </summary>
        private const uint DefaultDecimalDigits = 2;
        private const uint DefaultIncrementDecimalDigitsInch = 1;

        /// <summary>
        /// Element names, matched exactly and case-sensitively by XElement.Element and Elements.
        /// </summary>
        private const string COLOR = "Color";
        private const string COLOR_A = "a";
        private const string COLOR_R = "r";
        private const string COLOR_G = "g";
        private const string COLOR_B = "b";

        private const string DECIMAL_DIGITS = "DecimalDigits";
        private const string DECIMAL_DIGITS_MM = "DecimalDigitsMm";
        private const string DECIMAL_DIGITS_INCH = "DecimalDigitsInch";
        private const string MEASUREMENT_MODE = "MeasurementMode";
        private const string MEASUREMENT_MODE_DEFINITION = "MeasurementModeDefinition";
        private const string READING_CATEGORY = "ReadingCategory";
        private const string READING_CATEGORY_DEFINITION = "ReadingCategoryDefinition";
        private const string READING = "Reading";
        private const string READING_DEFINITION = "ReadingDefinition";
        private const string READINGS = "Readings";
        private const string TYPE = "Type";

        /// <summary>
        /// Resource key templates filled with an item's Type; for example, reading type IndexA
        /// gives Reading_IndexA_Caption.
        /// </summary>
        private const string READING_CAPTION_FORMAT = "Reading_{0}_Caption";
        private const string READING_DESCRIPTION_FORMAT = "Reading_{0}_Description";
        private const string MODE_CAPTION_FORMAT = "Mode_{0}_Caption";
        private const string MODE_DESCRIPTION_FORMAT = "Mode_{0}_Description";
        private const string CATEGORY_CAPTION_FORMAT = "Category_{0}_Caption";
        private const string CATEGORY_DESCRIPTION_FORMAT = "Category_{0}_Description";

        #endregion Constants

        #region Fields

        private readonly XElement _root;

        private readonly ResourceManager _resourceManager;

        #endregion Fields

        #region Constructors

        public XmlSerializer(ResourceManager resourceManager, Assembly assembly, string path)
        {
            _resourceManager = resourceManager;
            // The document is loaded once here, and every later Extract call reads from this root.
            _root = LoadXml(assembly, path);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Setups the decimal digits from the configuration file.
        /// </summary>
        /// <param name="readingElement">The reading element.</param>
        /// <param name="readingDefinition">The reading definition where the information is updated.</param>
        private void SetupDecimalDigitsFromFile(XElement readingElement, Reading.ReadingDefinition readingDefinition)
        {
            var decimalDigitsElement = readingElement.Element(DECIMAL_DIGITS);
            var decimalDigitsMmElement = readingElement.Element(DECIMAL_DIGITS_MM);
            var decimalDigitsInchElement = readingElement.Element(DECIMAL_DIGITS_INCH);

            // Each value falls back along a chain: DecimalDigits to 2, DecimalDigitsMm to
            // DecimalDigits, DecimalDigitsInch to DecimalDigitsMm plus 1. Example: only
            // DecimalDigits 3 gives 3, 3 and 4, and no elements give 2, 2 and 3. Non-numeric or
            // negative text makes uint.Parse throw.
            readingDefinition.DecimalDigits = decimalDigitsElement != null ? uint.Parse(decimalDigitsElement.Value) : DefaultDecimalDigits;
            readingDefinition.DecimalDigitsMm = decimalDigitsMmElement != null ? uint.Parse(decimalDigitsMmElement.Value) : readingDefinition.DecimalDigits;
            readingDefinition.DecimalDigitsInch = decimalDigitsInchElement != null ? uint.Parse(decimalDigitsInchElement.Value) : readingDefinition.DecimalDigitsMm + DefaultIncrementDecimalDigitsInch;
        }

        internal ReadingDefinition ExtractReadingDefinition(XElement readingElement)
        {
            // The Type element is required. A missing element throws on .Value, and text that does
            // not match a ReadingType name makes Enum.Parse throw.
            var readingDefinition = new ReadingDefinition
            {
                Type = (ReadingType)Enum.Parse(typeof(ReadingType), readingElement.Element(TYPE).Value)
            };

            var colorElement = readingElement.Element(COLOR);
            // Color is optional, but when it is present all four channel elements are required and
            // each must parse as a byte from 0 to 255.
            if (colorElement != null)
            {
                var a = byte.Parse(colorElement.Element(COLOR_A).Value);
                var r = byte.Parse(colorElement.Element(COLOR_R).Value);
                var g = byte.Parse(colorElement.Element(COLOR_G).Value);
                var b = byte.Parse(colorElement.Element(COLOR_B).Value);
                // Alpha is passed first, then red, green and blue.
                readingDefinition.Color = new Color(a, r, g, b);
            }

            SetupDecimalDigitsFromFile(readingElement, readingDefinition);

            // Keys use the parsed Type, so the localized caption becomes the stored name template
            // that XmlReadingAccessor later formats.
            readingDefinition.Name = GetLocalizedString(string.Format(READING_CAPTION_FORMAT, readingDefinition.Type));
            readingDefinition.Description = GetLocalizedString(string.Format(READING_DESCRIPTION_FORMAT, readingDefinition.Type));

            return readingDefinition;
        }

        private string GetLocalizedString(string key)
        {
            var localizedString = _resourceManager.GetString(key);
            // Only an empty string falls back to the key; GetString without a culture argument
            // uses the current UI culture.
            return localizedString == string.Empty ? key : localizedString;
        }

        #region ReadingMode

        internal IReadOnlyDictionary<MeasurementModeDefinition, List<ReadingType>> ExtractMeasurementModes()
        {
            var measurementModeDictionary = new Dictionary<MeasurementModeDefinition, List<ReadingType>>();

            // Expects a MeasurementModeDefinition element directly under the root with
            // MeasurementMode children; each child becomes a key whose value is its reading list.
            var measurementElements = _root.Element(MEASUREMENT_MODE_DEFINITION).Elements(MEASUREMENT_MODE);
            foreach (var measurementElement in measurementElements)
            {
                var definition = ExtractMeasurementModeDefinition(measurementElement);
                var availableReadings = GetReadings(measurementElement);

                measurementModeDictionary.Add(definition, availableReadings);
            }

            return measurementModeDictionary;
        }

        private static XElement LoadXml(Assembly assembly, string path)
        {
            // path names a manifest resource embedded in the given assembly, not a file on disk.
            return XElement.Load(assembly.GetManifestResourceStream(path));
        }

        #region private Measurement Modes methods

        private MeasurementModeDefinition ExtractMeasurementModeDefinition(XContainer measurementElement)
        {
            var measurementMode = new MeasurementModeDefinition
            {
                Type = measurementElement.Element(TYPE).Value,
            };

                measurementMode.Name = GetLocalizedString(string.Format(MODE_CAPTION_FORMAT, measurementMode.Type));
                measurementMode.Description = GetLocalizedString(string.Format(MODE_DESCRIPTION_FORMAT, measurementMode.Type));

            return measurementMode;
        }

        private static List<ReadingType> GetReadings(XContainer measurementModeElement)
        {
            var readings = new List<ReadingType>();
            // The text of each Reading element, not a Type child, is parsed as a ReadingType; a
            // mode without a Readings element throws here.
            var readingElements = measurementModeElement.Element(READINGS).Elements(READING);

            foreach (var readingElement in readingElements)
            {
                var reading = (ReadingType)Enum.Parse(typeof(ReadingType), readingElement.Value);
                readings.Add(reading);
            }

            return readings;
        }

        #endregion private Measurement Modes methods

        #endregion ReadingMode

        #region Categories

        private ReadingCategoryDefinition ExtractCategoryDefinition(XContainer el)
        {
            // Follows the same Type-driven layout as measurement modes: the Type text sets both
            // the key and the two resource keys.
            var categoryDefinition = new ReadingCategoryDefinition
            {
                Type = el.Element(TYPE).Value,
            };

            categoryDefinition.Name = GetLocalizedString(string.Format(CATEGORY_CAPTION_FORMAT, categoryDefinition.Type));
            categoryDefinition.Description = GetLocalizedString(string.Format(CATEGORY_DESCRIPTION_FORMAT, categoryDefinition.Type));

            return categoryDefinition;
        }

        #endregion Categories

        #region Definitions

        internal Dictionary<ReadingDefinition, List<string>> ExtractReadingDefinitions()
        {
            var readingDefinitionDictionary = new Dictionary<ReadingDefinition, List<string>>();

            // Reading elements under ReadingDefinition hold full definitions; each may list zero
            // or more ReadingCategory children whose text names a category.
            var readingDefinitions = _root.Element(READING_DEFINITION).Elements(READING);
            foreach (var readingDefinitionElement in readingDefinitions)
            {
                var definition = ExtractReadingDefinition(readingDefinitionElement);

                // Here ReadingCategory elements are plain text references, unlike those under
                // ReadingCategoryDefinition, which carry a Type child.
                var availableCategories = readingDefinitionElement.Elements(READING_CATEGORY)
                    .Select(categoryElement => categoryElement.Value)
                    .ToList();

                readingDefinitionDictionary.Add(definition, availableCategories);
            }

            return readingDefinitionDictionary;
        }

        internal List<ReadingCategoryDefinition> ExtractCategories()
        {
            // Each ReadingCategory child of ReadingCategoryDefinition becomes one definition, in
            // document order.
            return _root.Element(READING_CATEGORY_DEFINITION).Elements(READING_CATEGORY)
                .Select(element => ExtractCategoryDefinition(element)).ToList();
        }

        #endregion Definitions

        #endregion Methods
    }
}
