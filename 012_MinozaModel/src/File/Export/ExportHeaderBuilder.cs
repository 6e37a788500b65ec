/*
 * Base for export header builders: it stores the group and export settings and prepares number
 * formatters from the scan and index axis units. Its getters turn them into "label = value" header
 * lines. Derived builders must call Initialize before any getter. They must also supply the
 * amplitude bit depth before calling SetAmplitudeAxis.
 */
using BaseUtil.Net.Unit;
using System;
using System.Globalization;

namespace Minoza.Model.File.Export
{
    internal abstract class ExportHeaderBuilder<TSettings> : IExportHeaderBuilder
        where TSettings : ExportDataSettings
    {
        private string _indexUnit;
        /// <summary>
        /// Formats index axis values with the digit count of the index unit; set during Initialize.
        /// </summary>
        private Func<double, string> _iFormat;

        protected Model.UltrasoundTechnology.IGroup Group { get; private set; }
        protected TSettings ExportSettings { get; private set; }
        protected string Unit { get; private set; }
        /// <summary>
        /// Formats scan axis values with the scan unit's fixed digit count: 0 for no unit, 3 for
        /// inches, 2 otherwise.
        /// </summary>
        protected Func<double, string> SFormat { get; private set; }
        /// <summary>
        /// Picks the digit count per value, so small resolutions don't print as zero.
        /// </summary>
        protected Func<double, string> AutoFormat { get; private set; }
        protected AxisSettings AmplitudeAxis { get; set; }

        protected void Initialize(Model.UltrasoundTechnology.IGroup group, TSettings exportSettings)
        {
            Group = group;
            ExportSettings = exportSettings;
            InitializeFormatting();
        }

        private void InitializeFormatting()
        {
            InitializeScanParameters();
            InitializeIndexParameters();
            AutoFormat = AutoFormatFunction;
        }

        private string AutoFormatFunction(double value)
        {
            var numberOfDigits = AdjustNumberOfDigits(value);
            var format = CreateNumberFormat(numberOfDigits);
            return value.ToString("N", format);
        }

        private void InitializeScanParameters()
        {
            var exportScanAxis = ExportSettings.ScanAxis;
            var decimalDigitsCount = GetDecimalDigitsFromUnit(exportScanAxis.Unit);
            this.Unit = Minoza.Model.File.Export.ExportUtils.GetUnitText(exportScanAxis.Unit);

            var scanAxisFormat = CreateNumberFormat(decimalDigitsCount);
            this.SFormat = value => value.ToString("N", scanAxisFormat);
        }

        private void InitializeIndexParameters()
        {
            var exportIndexAxis = ExportSettings.IndexAxis;
            var decimalDigitsCount = GetDecimalDigitsFromUnit(exportIndexAxis.Unit);
            _indexUnit = Minoza.Model.File.Export.ExportUtils.GetUnitText(exportIndexAxis.Unit);

            var indexAxisFormat = CreateNumberFormat(decimalDigitsCount);
            _iFormat = value => value.ToString("N", indexAxisFormat);
        }

        private static int GetDecimalDigitsFromUnit(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.None:
                    return 0;
                case UnitType.Inch:
                    return 3;
                default:
                    return 2;
            }
        }

        protected int AdjustNumberOfDigits(double value, int numberOfDigits = 2)
        {
            int adjustedNumberOfDigits = numberOfDigits;
            // Adds decimals until value * 10^n reaches 1. For 0.0004 starting at 2: 0.04, 0.4, 4,
            // so 4 digits.
            while (value * Math.Pow(10, adjustedNumberOfDigits) < 1)
            {
                ++adjustedNumberOfDigits;
            }
            return adjustedNumberOfDigits;
        }

        protected void SetAmplitudeAxis()
        {
            var amplitudeMinimum = 0.0;
            // A multiplier of 2 gives a 0 to 200 percent range.
            var amplitudeMaximum = ExportSettings.AmplitudeMultiplier * 100;

            if (Group.RectificationType.Value == Minoza.Model.UltrasoundTechnology.RectificationType.PositiveHalfWave)
            {
                // Positive half-wave rectification makes the axis symmetric around zero, doubling
                // the range.
                amplitudeMinimum = -amplitudeMaximum;
            }

            var amplitudeRange = amplitudeMaximum - amplitudeMinimum;
            // The bit depth comes from the derived builder. 8 bits give 255 steps, so a 0 to 200
            // range gives a step of about 0.784.
            var amplitudeMaximumRange = Math.Pow(2, GetAmplitudeDataSize()) - 1;
            var amplitudeStep = amplitudeRange / amplitudeMaximumRange;

            AmplitudeAxis = new AxisSettings(UnitType.Percent, amplitudeMinimum, amplitudeMaximum, amplitudeStep, 0);
        }

        public string GetDataFileName() => $"Data File = {ExportSettings.DataFileName}";

        public string GetDataFileDate() => $"Inspection Date = {ExportSettings.DataFileDate.ToString("yyyy-MM-dd")}";

        public string GetGroupName() => $"Group = {Group.UserName.Value}";

        public string GetFocalLaw() => $"Focal Law = {Group.FormationSettings.Type.Value}";

        public string GetScanStart()
        {
            return $"ScanStart ({Unit}) = {SFormat(ExportSettings.ScanAxis.Start)}";
        }

        public string GetScanQty()
        {
            var axis = ExportSettings.ScanAxis;
            // Rounding absorbs floating error before adding the end sample. Start 0, end 100,
            // resolution 0.5 gives 201.
            var scanQuantity = (int)Math.Round((axis.End - axis.Start) / axis.Resolution) + 1;
            return $"Scan Qty.(sample) = {scanQuantity}";
        }

        public string GetScanResolution() => $"Scan Resol. ({Unit}) = {SFormat(ExportSettings.ScanAxis.Resolution)}";

        public string GetIndexStart() => $"IndexStart ({_indexUnit}) = {_iFormat(ExportSettings.IndexAxis.Start)}";

        public string GetIndexQty()
        {
            var axis = ExportSettings.IndexAxis;
            var indexQuantity = (int)Math.Round((axis.End - axis.Start) / axis.Resolution) + 1;
            return $"Index Qty. (sample) = {indexQuantity}";
        }

        public string GetIndexResolution() => $"Index Resol. ({_indexUnit}) = {_iFormat(ExportSettings.IndexAxis.Resolution)}";

        public string GetAmplitudeStart() => $"Ampl. Start (%) = {AmplitudeAxis.Start}";

        public string GetAmplitudeEnd() => $"Ampl. End (%) = {AmplitudeAxis.End}";

        public string GetAmplitudeResolution()
        {
            var resString = AutoFormat(AmplitudeAxis.Resolution);
            return $"Ampl. Resol (%) = {resString}";
        }

        protected double GetAscanTimeResolution()
        {
            double ascanTimeResolution = Group.FormationSettings.UltrasoundFormation.Value.AScanWindow.AscanTimeResolution;

            if (Group.InterpolationEnabled)
            {
                // With interpolation the samples are denser. 0.01 with factor 2 becomes 0.005.
                ascanTimeResolution /= Group.InterpolationFactor;
            }
            return ascanTimeResolution;
        }

        protected abstract uint GetAmplitudeDataSize();

        private static NumberFormatInfo CreateNumberFormat(int numberOfDigits)
        {
            NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat.Clone() as NumberFormatInfo;
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberDecimalDigits = numberOfDigits;
            nfi.NumberGroupSeparator = string.Empty;
            return nfi;
        }
    }
}
