/*
 * Builds a fixed catalogue of encoder presets in memory and tracks which one is currently
 * selected. The constructor creates a default preset kept outside the list, then fills the list
 * through BuildPreset, which turns raw numbers and NaN placeholders into read-only numeric
 * properties. ApplySetup selects a preset from a stored setup by identifier, falling back to the
 * default, and ExtractSetup writes the selected identifier back, so the two form a save and
 * restore pair. CurrentPreset starts as the default and is also publicly settable, so it may hold
 * a preset outside the list or null.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.DigitalInput;
using Minoza.Model.File;
using Minoza.Model.Inspection.Encoder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Minoza.Model.Setup;
using EncoderPresetId = Minoza.Model.Setup.Enums.EncoderPresetId;

namespace Minoza.Model.Inspection.Encoder.Preset
{
    /// <summary>
    /// Implementation of custom encoder presets feature.
    /// </summary>
    public class EncoderPresets : IEncoderPresets
    {
        // Presets list
        private readonly List<EncoderPreset> _presets;

        /// <summary>
        /// Not part of _presets, so Presets never yields it; a lookup by EncoderPresetId.Default
        /// reaches it only through the fallback in ApplySetup.
        /// </summary>
        public IEncoderPreset DefaultPreset { get; }

        /// <summary>
        /// Exposes the list itself as IEnumerable in insertion order; HydroFORM2 appears right
        /// after HydroFORM because of the Insert at the end of the constructor.
        /// </summary>
        public IEnumerable<IEncoderPreset> Presets => _presets;

        /// <summary>
        /// The public setter accepts any IEncoderPreset or null, and ExtractSetup maps null to
        /// EncoderPresetId.Default.
        /// </summary>
        public IEncoderPreset CurrentPreset { get; set; }

        public EncoderPresets()
        {
            // Default entry
            this.DefaultPreset = BuildPreset(EncoderPresetId.Default, string.Empty, EncoderType.Quad, Polarity.Normal,
                12, 1, double.NaN, EncoderType.Quad, Polarity.Normal, 12, 2, double.NaN, false);
            // Selection starts on the default until ApplySetup or the setter changes it.
            CurrentPreset = DefaultPreset;

            // build presets list
            this._presets = new List<EncoderPreset>();

            // Each call passes scan settings, index settings, the clicker flag, then digital-input
            // commands by position; AxSEAM gets PresetEncoder1 as DigitalInput1 and, with a Time
            // index and NaN index value, ends up with no index resolution property of either kind.
            this._presets.Add(BuildPreset(EncoderPresetId.AxSEAM, "AxSEAM", EncoderType.Quad, Polarity.Normal, 32, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false, DigitalInputCommand.PresetEncoder1));
            // Scan Quad 19.20 becomes a 19.2 Hz ScanResolution, index Quad 226.8 becomes
            // IndexResolution, index end 480 becomes a millimeter IndexEnd, and the NaN scan end
            // leaves ScanEnd null.
            this._presets.Add(BuildPreset(EncoderPresetId.Chain, "ChainSCANNER", EncoderType.Quad, Polarity.Normal, 19.20, 1, double.NaN,
                EncoderType.Quad, Polarity.Normal, 226.8, 2, 480, false));
            this._presets.Add(BuildPreset(EncoderPresetId.Cobra, "COBRA", EncoderType.Quad, Polarity.Normal, 32.08, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            // The two nulls fill digital inputs 1 and 2, so PresetEncoder2 lands in DigitalInput3;
            // the Time index with 55 yields IndexResolutionPerStep in millimeters instead of
            // IndexResolution.
            this._presets.Add(BuildPreset(EncoderPresetId.FlexoForm, "FlexoFORM", EncoderType.Quad, Polarity.Normal, 12, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, 55, 2, double.NaN, true, null, null, DigitalInputCommand.PresetEncoder2));
            // Both ends are given here as 500, so ScanEnd and IndexEnd are both built.
            this._presets.Add(BuildPreset(EncoderPresetId.Glider, "GLIDER", EncoderType.Quad, Polarity.Normal, 13, 1, 500,
                EncoderType.Quad, Polarity.Normal, 13, 2, 500, false));
            this._presets.Add(BuildPreset(EncoderPresetId.HSMT_Compact, "HSMT-Compact", EncoderType.Quad, Polarity.Normal, 12, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.HSMT_Flex, "HSMT-Flex", EncoderType.Quad, Polarity.Normal, 12, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.HST_Lite, "HST-Lite", EncoderType.Quad, Polarity.Normal, 9, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.HST_X04, "HST-X04", EncoderType.Quad, Polarity.Normal, 12, 1, 510,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.HydroFORM, "HydroFORM", EncoderType.Quad, Polarity.Normal, 8, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, 55, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.MapROVER, "MapROVER", EncoderType.Quad, Polarity.Normal, 1354, 1, double.NaN,
                EncoderType.Quad, Polarity.Normal, 240.2, 2, 640, false));
            this._presets.Add(BuildPreset(EncoderPresetId.MapScanner, "MapSCANNER", EncoderType.Quad, Polarity.Normal, 16.32, 1, double.NaN,
                EncoderType.Quad, Polarity.Normal, 40.31, 2, 620, false));
            this._presets.Add(BuildPreset(EncoderPresetId.Mini_Wheel, "Mini-Wheel", EncoderType.Quad, Polarity.Normal, 12, 1, 510,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.RollerFORM, "RollerFORM", EncoderType.Quad, Polarity.Normal, 12, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, 48, 2, double.NaN, true, DigitalInputCommand.PresetEncoder1));
            this._presets.Add(BuildPreset(EncoderPresetId.RollerFORM_XL, "RollerFORM XL", EncoderType.Quad, Polarity.Normal, 12, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, 120, 2, double.NaN, true, DigitalInputCommand.PresetEncoder1));
            this._presets.Add(BuildPreset(EncoderPresetId.SteerROVER, "SteerROVER", EncoderType.Quad, Polarity.Normal, 13.78, 1, double.NaN,
                EncoderType.Quad, Polarity.Normal, 240.2, 2, 640, false));
            this._presets.Add(BuildPreset(EncoderPresetId.VersaMOUSE, "VersaMOUSE", EncoderType.Quad, Polarity.Normal, 8.4, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            this._presets.Add(BuildPreset(EncoderPresetId.Weld_Rover, "WeldROVER", EncoderType.Quad, Polarity.Normal, 2100, 1, double.NaN,
                EncoderType.Time, Polarity.Normal, double.NaN, 2, double.NaN, false));
            // The index value is NaN with a Quad type, so neither IndexResolution nor
            // IndexResolutionPerStep is built and IndexResolutionInMillimeter is NaN.
            this._presets.Add(BuildPreset(EncoderPresetId.Wire_Encoder, "Wire encoder", EncoderType.Quad, Polarity.Normal, 49.5, 1, double.NaN,
                EncoderType.Quad, Polarity.Normal, double.NaN, 2, double.NaN, false));

            // HydroFORM2 is placed after HydroFORM rather than appended; if HydroFORM were absent,
            // FindIndex would return -1 and the insert would go to position 0.
            var hydroformIndex = this._presets.FindIndex(preset => preset.Identifier == EncoderPresetId.HydroFORM);
            this._presets.Insert(hydroformIndex + 1, BuildPreset(EncoderPresetId.HydroFORM2, "HydroFORM2", EncoderType.Quad, Polarity.Normal, 37.5, 1, double.NaN,
                EncoderType.Quad, Polarity.Normal, 32, 2, double.NaN, false, DigitalInputCommand.PresetEncoder1));
        }

        /// <summary>
        /// Converts one row of raw numbers into an EncoderPreset. Each axis value goes to exactly
        /// one of two properties by encoder type: Time makes a per-step property in millimeters,
        /// any other type a resolution property in hertz, and NaN builds neither and leaves both
        /// null. Ends become millimeter properties unless NaN. The raw scan and index values are
        /// also passed on unchanged, NaN included, as the two millimeter doubles.
        /// </summary>
        private static EncoderPreset BuildPreset(EncoderPresetId identifier, string displayName,
            EncoderType scanType, Polarity scanPolarity, double scanValue, uint scanIdentifier, double scanEnd,
            EncoderType indexType, Polarity indexPolarity, double indexValue, uint indexIdentifier, double indexEnd,
            bool clickerPreset, DigitalInputCommand? digitalInputCommand1 = null, DigitalInputCommand? digitalInputCommand2 = null,
            DigitalInputCommand? digitalInputCommand3 = null, DigitalInputCommand? digitalInputCommand4 = null)
        {
            INumericProperty<double> scanResolutionPerStep = null;
            // Only Time encoders get a per-step distance; every preset in the constructor, the
            // default included, uses a Quad scan, so this branch is not taken there.
            if ((scanType == EncoderType.Time) && !double.IsNaN(scanValue))
            {
                // The value is marked read-only; the property wrapped around it registers
                // millimeter and micrometer unit parameters with identical arguments.
                var scanResolutionPerStepValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "BuildPreset")
                    .SetValue(scanValue)
                    .SetUnitType(UnitType.Millimeter)
                    .SetReadOnly(true)
                    .BuildResult();
                scanResolutionPerStep = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "BuildPreset")
                    .SetSourceValue(scanResolutionPerStepValue)
                    .SetUnit(scanResolutionPerStepValue.Unit)
                    .AddUnitParameters(UnitType.Millimeter, new List<double>() { 1 }, 1, 1)
                    .AddUnitParameters(UnitType.Micrometer, new List<double>() { 1 }, 1, 1)
                    .BuildResult("ScanResolutionPerStep_Value");
            }

            INumericProperty<double> scanResolution = null;
            // Any non-Time type, including Quad, takes this path and is stored in hertz with hertz
            // and kilohertz unit parameters; a scan value of 12 gives a 12 Hz ScanResolution.
            if ((scanType != EncoderType.Time) && !double.IsNaN(scanValue))
            {
                var scanResolutionValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "BuildPreset")
                    .SetValue(scanValue)
                    .SetUnitType(UnitType.Hertz)
                    .SetReadOnly(true)
                    .BuildResult();
                scanResolution = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "BuildPreset")
                    .SetSourceValue(scanResolutionValue)
                    .SetUnit(scanResolutionValue.Unit)
                    .AddUnitParameters(UnitType.Hertz, new List<double>() { 1 }, 1, 1)
                    .AddUnitParameters(UnitType.Kilohertz, new List<double>() { 1 }, 1, 1)
                    .BuildResult("ScanResolutionValue");
            }

            INumericProperty<double> scanEndNum = null;
            // Ends are independent of encoder type; NaN means no end and leaves the property null.
            if (!double.IsNaN(scanEnd))
            {
                var scanEndValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "BuildPreset")
                    .SetValue(scanEnd)
                    .SetUnitType(UnitType.Millimeter)
                    .SetReadOnly(true)
                    .BuildResult();
                scanEndNum = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "BuildPreset")
                    .SetSourceValue(scanEndValue)
                    .SetUnit(scanEndValue.Unit)
                    .AddUnitParameters(UnitType.Millimeter, new List<double>() { 1 }, 1, 1)
                    .AddUnitParameters(UnitType.Micrometer, new List<double>() { 1 }, 1, 1)
                    .BuildResult("ScanEnd_Value");
            }

            INumericProperty<double> indexResolutionPerStep = null;
            // Mirrors the scan branch for the index axis; RollerFORM's Time index with 48 produces
            // a 48 mm IndexResolutionPerStep.
            if (indexType == EncoderType.Time && !double.IsNaN(indexValue))
            {
                var indexResolutionPerStepValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "BuildPreset")
                    .SetValue(indexValue)
                    .SetUnitType(UnitType.Millimeter)
                    .SetReadOnly(true)
                    .BuildResult();
                indexResolutionPerStep = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "BuildPreset")
                    .SetSourceValue(indexResolutionPerStepValue)
                    .SetUnit(indexResolutionPerStepValue.Unit)
                    .AddUnitParameters(UnitType.Millimeter, new List<double>() { 1 }, 1, 1)
                    .AddUnitParameters(UnitType.Micrometer, new List<double>() { 1 }, 1, 1)
                    .BuildResult("IndexResolutionPerStep_Value");
            }

            INumericProperty<double> indexResolution = null;
            // Quad index values such as MapROVER's 240.2 are built here in hertz.
            if (indexType != EncoderType.Time && !double.IsNaN(indexValue))
            {
                var indexResolutionValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "BuildPreset")
                    .SetValue(indexValue)
                    .SetUnitType(UnitType.Hertz)
                    .SetReadOnly(true)
                    .BuildResult();
                indexResolution = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "BuildPreset")
                    .SetSourceValue(indexResolutionValue)
                    .SetUnit(indexResolutionValue.Unit)
                    .AddUnitParameters(UnitType.Hertz, new List<double>() { 1 }, 1, 1)
                    .AddUnitParameters(UnitType.Kilohertz, new List<double>() { 1 }, 1, 1)
                    .BuildResult("IndexResolution_Value");
            }

            INumericProperty<double> indexEndNum = null;
            // As with the scan end, only presets given a number get an IndexEnd, such as 640 for
            // MapROVER and SteerROVER.
            if (!double.IsNaN(indexEnd))
            {
                var indexEndValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "BuildPreset")
                    .SetValue(indexEnd)
                    .SetUnitType(UnitType.Millimeter)
                    .SetReadOnly(true)
                    .BuildResult();
                indexEndNum = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "BuildPreset")
                    .SetSourceValue(indexEndValue)
                    .SetUnit(indexEndValue.Unit)
                    .AddUnitParameters(UnitType.Millimeter, new List<double>() { 1 }, 1, 1)
                    .AddUnitParameters(UnitType.Micrometer, new List<double>() { 1 }, 1, 1)
                    .BuildResult("IndexEnd_Value");
            }

            // Input numbers are wrapped as given; the constructor always passes 1 for scan and 2
            // for index.
            var scanInput = new EncoderIdentifier(scanIdentifier);
            var indexInput = new EncoderIdentifier(indexIdentifier);

            // scanValue and indexValue go in unchanged as the two millimeter doubles whatever the
            // encoder type, so for a Quad axis they carry the same number as the hertz property.
            return new EncoderPreset(identifier, displayName,
                scanType, scanPolarity, scanResolutionPerStep, scanResolution, scanInput, scanEndNum,
                indexType, indexPolarity, indexResolutionPerStep, indexResolution, indexInput, indexEndNum,
                clickerPreset, scanValue, indexValue, digitalInputCommand1, digitalInputCommand2, digitalInputCommand3, digitalInputCommand4);
        }

        public void ApplySetup(EncoderPresetSetup encoderPresetSetup)
        {
            // A missing setup resets the selection to the default rather than keeping the previous
            // one.
            if (encoderPresetSetup == null)
            {
                CurrentPreset = DefaultPreset;
                return;
            }

            // The setup stores the same EncoderPresetId the presets carry.
            var setupPresetId = encoderPresetSetup.PresetId;

            // Searches only the list, so EncoderPresetId.Default or an id no preset carries finds
            // nothing and the next line falls back to DefaultPreset; each id appears once in the
            // list, so at most one preset matches.
            var selectedPreset = Presets.FirstOrDefault(x => x.Identifier == setupPresetId);
            CurrentPreset = selectedPreset ?? DefaultPreset;
        }

        /// <summary>
        /// Returns the current preset as a setup.
        /// </summary>
        public EncoderPresetSetup ExtractSetup() => new EncoderPresetSetup()
        {
            PresetId = CurrentPreset?.Identifier ?? EncoderPresetId.Default,
        };
    }
}
