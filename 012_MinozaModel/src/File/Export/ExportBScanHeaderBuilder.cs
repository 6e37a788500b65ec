/*
 * Produces the individual header lines of a B-scan text export, each as a "Label (unit) = value"
 * string, from the A-scan window of the group passed to Initialize. ExportBScanHeaderWriter calls
 * Initialize first and then calls each getter in a fixed order. Every getter reads the group state
 * stored by that call, and the amplitude getters also rely on the amplitude axis set up there.
 * GetUltrasoundHeader yields the last line, which holds the tab-separated time of each sample.
 */
using System;
using System.Text;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal class ExportBScanHeaderBuilder : ExportHeaderBuilder<ExportBScanDataSettings>, IExportBScanHeaderBuilder
    {
        /// <summary>
        /// Declared with new, so it replaces the base Initialize only when called through this
        /// class or its interface. A call through the base type would not run SetAmplitudeAxis,
        /// which the amplitude minimum and maximum getters depend on.
        /// </summary>
        public new void Initialize(IGroup group, ExportBScanDataSettings exportSettings)
        {
            base.Initialize(group, exportSettings);
            SetAmplitudeAxis();
        }

        protected override uint GetAmplitudeDataSize()
        {
            return 16;
        }

        /// <summary>
        /// The type label is fixed text and does not depend on the group's settings.
        /// </summary>
        public string GetBScanType()
        {
            return "Type = A-scan";
        }

        public string GetUSoundStart()
        {
            return "USound Start (" + Unit + ") = " + SFormat(GetAScanWindowStartValue());
        }

        public string GetUSoundQty()
        {
            return $"USound Qty. (sample) = {GetAScanWindowPointQuantityValue()}";
        }

        public string GetNetDigitizingFrequencyHertz()
        {
            var netDigitizingFrequency = 
                Group.FormationSettings.UltrasoundFormation.Value.AScanWindow.NetDigitizingFrequency;
            
            return $"Net Digitizing Frequency (MHz) = {netDigitizingFrequency}";
        }

        public string GetNetDigitizingFrequencyTime()
        {
            var effectiveDigitizingPeriod =
                Group.FormationSettings.UltrasoundFormation.Value.AScanWindow.EffectiveDigitizingPeriod;

            return $"Net Digitizing Frequency (ns) = {effectiveDigitizingPeriod}";
        }

        public string GetEffectiveDigitizingFrequencyHertz()
        {
            var effectiveDigitizingFrequency =
                Group.FormationSettings.UltrasoundFormation.Value.AScanWindow.EffectiveDigitizingFrequency;

            return $"Effective Digitizing Frequency (MHz) = {effectiveDigitizingFrequency}";
        }

        private double GetAScanWindowStartValue()
        {
            return Group.FormationSettings.UltrasoundFormation.Value.AScanWindow.Start.Value;
        }

        private double GetAScanWindowPointQuantityValue()
        {
            return Group.FormationSettings.UltrasoundFormation.Value.AScanWindow.PointQuantity;
        }

        public string GetAmplitudeMinimum()
        {
            return $"Ampl. Min. (%) = {AmplitudeAxis.Start}";
        }

        public string GetAmplitudeMaximum()
        {
            return $"Ampl. Max. (%) = {AmplitudeAxis.End}";
        }

        public string GetAmplitudeScale()
        {
            return "Amplitude Scale = Linear";
        }

        public string GetAmplitudeUnit()
        {
            return "Amplitude Unit = Percentage";
        }

        /// <summary>
        /// Builds the time row: sample i sits at i times the effective digitizing period, with tabs
        /// only between values. For example, 4 points at 10 ns give "0\t10\t20\t30", and zero
        /// points give an empty string.
        /// </summary>
        public string GetUltrasoundHeader()
        {
            var aScanWindow = Group.FormationSettings.UltrasoundFormation.Value.AScanWindow;
            var pointQuantity = aScanWindow.PointQuantity;
            var pointPeriodInNanoseconds = aScanWindow.EffectiveDigitizingPeriod;
            var header = new StringBuilder(300);
            var countDown = pointQuantity - 1;
            for (var i = 0; i < pointQuantity; i++)
            {
                var pointInNanoseconds = i * pointPeriodInNanoseconds;
                header.Append($"{pointInNanoseconds}");
                if (i < countDown)
                {
                    header.Append("\t");
                }
            }
            return header.ToString();
        }
    }
}
