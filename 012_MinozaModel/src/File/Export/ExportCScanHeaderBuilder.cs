/*
 * Writes the header lines for a C-scan export as "label = value" strings, on top of the shared
 * export header base. Initialize must run before any getter: it stores the group and settings,
 * picks the data source and gate, then sets the amplitude axis. The amplitude axis depends on the
 * gate's bit depth. Thickness and position resolution both come from the first wave-type velocity
 * times the A-scan time resolution, halved.
 */
using BaseUtil.Net.Unit;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System.Globalization;
using System.Linq;

namespace Minoza.Model.File.Export
{
    internal class ExportCScanHeaderBuilder : ExportHeaderBuilder<ExportCScanDataSettings>, IExportCScanHeaderBuilder
    {
        private CScanDataSource _cscanDataSource;
        /// <summary>
        /// Set in Initialize from the group's first gate entry; it supplies the start, width,
        /// threshold and bit depth for the header.
        /// </summary>
        private IGate _gate;

        public void Initialize(UltrasoundTechnology.IGroup group, CScanDataSource cscanDataSource, ExportCScanDataSettings exportSettings)
        {
            Initialize(group, exportSettings);
            _cscanDataSource = cscanDataSource;
            // Must come before SetAmplitudeAxis, whose bit depth is read through
            // GetAmplitudeDataSize from this gate.
            _gate = GetGate();
            SetAmplitudeAxis();
        }

        protected override uint GetAmplitudeDataSize() => _gate.AmplitudeDataSize;

        private IGate GetGate() => Group.GetGate(0, ExportSettings.FirstGate.GateId);

        public string GetGateName()
        {
            // For thickness C-scans the group's thickness source is named instead of the data
            // source's gate.
            string gate = _cscanDataSource.IsThickness ? Group.ThicknessSource.Value.ToString() : _cscanDataSource.Gate.ToString();
            return $"Gate = {gate}";
        }

        public string GetCScanType() => $"Type = C-Scan {_cscanDataSource}";

        public string GetGateStart() => $"Gate Start ({Unit}) = {SFormat(_gate.Start.Value)}";

        public string GetGateLength() => $"Gate Length ({Unit}) = {SFormat(_gate.Width.Value)}";

        public string GetGateLevel() => $"Gate Level (%) = {_gate.Threshold.Value}";

        public string GetBitDepth() => $"Bit Depth = {_gate.AmplitudeDataSize}";

        public string GetThicknessResolution() => $"Thickness Resol. ({Unit}) = {CalculatePositionResolutionStr()}";

        public string GetPositionResolution() => $"Position Resol. ({Unit}) = {CalculatePositionResolutionStr()}";

        public string GetMinThickness() => $"Min Thickness ({Unit}) = {SFormat(Group.ThicknessSettings.ThicknessMinimum.Value)}";

        public string GetMaxThickness() => $"Max Thickness ({Unit}) = {SFormat(Group.ThicknessSettings.ThicknessMaximum.Value)}";

        private static NumberFormatInfo CreateNumberFormat(int numberOfDigits)
        {
            NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat.Clone() as NumberFormatInfo;
            // Invariant culture with no group separator, so "N" prints like 1234.5000 with the
            // given number of decimals.
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberDecimalDigits = numberOfDigits;
            nfi.NumberGroupSeparator = string.Empty;
            return nfi;
        }

        private string CalculatePositionResolutionStr()
        {
            UnitType scanAxisUnit = ExportSettings.ScanAxis.Unit;
            double positionResolution = CalculatePositionResolution(scanAxisUnit);
            // Starts at 5 decimals for inches and 4 otherwise, adding more until the value shows a
            // nonzero digit. A resolution of 0.03 keeps 4 digits, "0.0300".
            int numberOfDigits = AdjustNumberOfDigits(positionResolution, scanAxisUnit == UnitType.Inch ? 5 : 4);

            NumberFormatInfo format = CreateNumberFormat(numberOfDigits);
            return positionResolution.ToString("N", format);
        }

        private double CalculatePositionResolution(UnitType scanAxisUnit)
        {
            // Uses the first entry of the velocity table only; it is converted to inch or
            // millimeter per microsecond to match the scan axis unit.
            var amplitude = Group.Velocity.WaveTypeVelocities.First().Value.TotalVelocity;
            var amplitudeInMillimeter = scanAxisUnit == UnitType.Inch ?
                UnitUtils.Convert(amplitude.Value, amplitude.Unit, UnitType.InchPerMicrosecond) :
                UnitUtils.Convert(amplitude.Value, amplitude.Unit, UnitType.MillimeterPerMicrosecond);

            // Velocity 6 with time resolution 0.01 gives 6*0.01/2 = 0.03. Halving accounts for the
            // echo's round trip.
            return GetAscanTimeResolution() * amplitudeInMillimeter / 2;
        }
    }
}
