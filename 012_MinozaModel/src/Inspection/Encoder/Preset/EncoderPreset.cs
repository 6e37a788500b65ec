/*
 * Holds one immutable encoder preset: scan and index axis settings (type, polarity, numeric
 * properties, input identifier, end), a clicker flag, up to four optional digital-input commands,
 * and the raw scan and index values as plain doubles. Every property is get-only and set once in
 * the constructor, so a preset cannot change after creation. Equality and hashing go by Identifier
 * alone, so two presets with the same identifier but different settings compare equal and collide
 * in hash-based collections.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.DigitalInput;
using Minoza.Model.File;
using Minoza.Model.Inspection.Encoder;
using System.Text;
using EncoderPresetId = Minoza.Model.Setup.Enums.EncoderPresetId;

namespace Minoza.Model.Inspection.Encoder.Preset
{
    public class EncoderPreset : IEncoderPreset
    {
        public EncoderPresetId Identifier { get; }

        public string DisplayName { get; }

        public EncoderType ScanType { get; }

        public Polarity ScanPolarity { get; }

        /// <summary>
        /// May be null; the constructor performs no checks and stores each argument as given, so
        /// readers of the numeric properties and ends must handle null.
        /// </summary>
        public INumericProperty<double> ScanResolutionPerStep { get; }

        public INumericProperty<double> ScanResolution { get; }

        public EncoderIdentifier ScanInput { get; }

        public INumericProperty<double> ScanEnd { get; }

        public EncoderType IndexType { get; }

        public Polarity IndexPolarity { get; }

        public INumericProperty<double> IndexResolutionPerStep { get; }

        public INumericProperty<double> IndexResolution { get; }

        public EncoderIdentifier IndexInput { get; }

        public INumericProperty<double> IndexEnd { get; }

        public bool ClickerPreset { get; }

        public DigitalInputCommand? DigitalInput1 { get; }

        public DigitalInputCommand? DigitalInput2 { get; }

        public DigitalInputCommand? DigitalInput3 { get; }

        public DigitalInputCommand? DigitalInput4 { get; }

        /// <summary>
        /// Plain double kept alongside the property versions with no unit object attached; it can
        /// be NaN when the preset was built without a value for that axis.
        /// </summary>
        public double ScanResolutionInMillimeter { get; }

        public double IndexResolutionInMillimeter { get; }

        public EncoderPreset(
            EncoderPresetId identifier,
            string displayName,
            EncoderType scanType, 
            Polarity scanPolarity,
            INumericProperty<double> scanResolutionPerStep, 
            INumericProperty<double> scanResolution,
            EncoderIdentifier scanInput,
            INumericProperty<double> scanEnd,
            EncoderType indexType, 
            Polarity indexPolarity,
            INumericProperty<double> indexResolutionPerStep, 
            INumericProperty<double> indexResolution,
            EncoderIdentifier indexInput,
            INumericProperty<double> indexEnd,
            bool clickerPreset,
            double scanResolutionInMillimeter,
            double indexResolutionInMillimeter,
            DigitalInputCommand? digitalInput1 = null,
            DigitalInputCommand? digitalInput2 = null,
            DigitalInputCommand? digitalInput3 = null,
            DigitalInputCommand? digitalInput4 = null)
        {
            this.Identifier = identifier;
            this.DisplayName = displayName;
            this.ScanType = scanType;
            this.ScanPolarity = scanPolarity;
            this.ScanResolutionPerStep = scanResolutionPerStep;
            this.ScanResolution = scanResolution;
            this.ScanInput = scanInput;
            this.ScanEnd = scanEnd;
            this.IndexType = indexType;
            this.IndexPolarity = indexPolarity;
            this.IndexResolutionPerStep = indexResolutionPerStep;
            this.IndexResolution = indexResolution;
            this.IndexInput = indexInput;
            this.IndexEnd = indexEnd;
            this.DigitalInput1 = digitalInput1;
            this.DigitalInput2 = digitalInput2;
            this.DigitalInput3 = digitalInput3;
            this.DigitalInput4 = digitalInput4;
            this.ClickerPreset = clickerPreset;
            this.ScanResolutionInMillimeter = scanResolutionInMillimeter;
            this.IndexResolutionInMillimeter = indexResolutionInMillimeter;
        }

        /// <summary>
        /// Returns false for null or any non-EncoderPreset object, because the is test fails on
        /// null; otherwise compares only Identifier and ignores every other property.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is EncoderPreset))
            {
                return false;
            }

            return this.Identifier == ((EncoderPreset)obj).Identifier;
        }

        /// <summary>
        /// Hashes only Identifier to stay consistent with Equals, so presets that compare equal
        /// share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Identifier.GetHashCode();
        }
    }
}
