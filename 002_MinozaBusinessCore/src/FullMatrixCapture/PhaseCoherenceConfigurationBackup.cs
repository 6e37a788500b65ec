/*
 * Holds a snapshot of the envelope and TCG flags, an uncalibrated area and a list of sizing
 * curves. Data can be loaded from another backup or from a setup object, and read out as a new
 * setup. Sizing curves are cloned on every load and on every extract. The area is cloned when
 * loaded but passed by reference when extracted.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal class PhaseCoherenceConfigurationBackup
    {
        public bool IsEnvelopeEnabled { get; set; }
        public bool IsTcgCalibrated { get; set; }
        public UncalibratedAreaSetup UncalibratedArea { get; set; }
        /// <summary>
        /// The list object never changes after construction; SwapSizingCurveSetups replaces only
        /// its contents.
        /// </summary>
        public List<SizingCurveSetup> SizingCurveSetups { get; }

        public PhaseCoherenceConfigurationBackup()
        {
            UncalibratedArea = new UncalibratedAreaSetup();
            SizingCurveSetups = new List<SizingCurveSetup>();
        }

        public void CopyFrom(PhaseCoherenceConfigurationBackup other)
        {
            // A null source leaves every value unchanged.
            if (other is null)
                return;

            IsEnvelopeEnabled = other.IsEnvelopeEnabled;
            IsTcgCalibrated = other.IsTcgCalibrated;
            // A clone is taken so that later edits to the source's area do not reach this backup;
            // a null area in the source throws here.
            UncalibratedArea = other.UncalibratedArea.Clone();
            SwapSizingCurveSetups(other.SizingCurveSetups);
        }

        public void ApplySetup(PhaseCoherenceConfigurationBackupSetup setup)
        {
            // A null setup leaves every value unchanged.
            if (setup is null)
                return;

            IsEnvelopeEnabled = setup.IsEnvelopeEnabled;
            IsTcgCalibrated = setup.IsTcgCalibrated;
            UncalibratedArea = setup.UncalibratedArea.Clone();
            SwapSizingCurveSetups(setup.SizingCurveSetups);
        }

        /// <summary>
        /// The returned setup shares this backup's area instead of copying it; the curves are cloned.
        /// </summary>
        public PhaseCoherenceConfigurationBackupSetup ExtractSetup()
        {
            // The curve list is a new list of clones, so editing it does not change this backup's
            // curves.
            return new PhaseCoherenceConfigurationBackupSetup
            {
                IsEnvelopeEnabled = IsEnvelopeEnabled,
                IsTcgCalibrated = IsTcgCalibrated,
                UncalibratedArea = UncalibratedArea,
                SizingCurveSetups = SizingCurveSetups.Select(s => s.Clone()).ToList()
            };
        }

        public void SwapSizingCurveSetups(IEnumerable<SizingCurveSetup> sizingCurveSetups)
        {
            // Clearing first means the list ends up holding only clones of the given curves, with
            // nothing kept from before.
            SizingCurveSetups.Clear();
            SizingCurveSetups.AddRange(sizingCurveSetups.Select(s => s.Clone()));
        }
    }
}
