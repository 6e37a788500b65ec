/*
 * Holds a snapshot of phase-coherence calibration state: the TCG calibration flag, an uncalibrated
 * area and a list of sizing curves. It can be filled from another backup or from a setup object,
 * and turned back into a setup. Incoming areas and curves are taken as clones rather than as the
 * source's own objects.
 */
using System.Collections.Generic;
using System.Linq;

using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal class PhaseCoherenceConfigurationBackup
    {
        public bool IsTcgCalibrated { get; set; }

        public UncalibratedAreaSetup UncalibratedArea { get; set; }

        public List<SizingCurveSetup> SizingCurveSetups { get; }

        public PhaseCoherenceConfigurationBackup()
        {
            UncalibratedArea = new UncalibratedAreaSetup();
            SizingCurveSetups = new List<SizingCurveSetup>();
        }

        /// <summary>
        /// A null source leaves every field unchanged.
        /// </summary>
        public void CopyFrom(PhaseCoherenceConfigurationBackup other)
        {
            if (other == null)
            {
                return;
            }

            IsTcgCalibrated = other.IsTcgCalibrated;
            UncalibratedArea = other.UncalibratedArea.Clone();
            SwapSizingCurveSetups(other.SizingCurveSetups);
        }

        /// <summary>
        /// Performs the same copy as CopyFrom, but from the setup form; a null setup is ignored.
        /// </summary>
        public void ApplySetup(PhaseCoherenceConfigurationBackupSetup setup)
        {
            if (setup == null)
            {
                return;
            }

            IsTcgCalibrated = setup.IsTcgCalibrated;
            UncalibratedArea = setup.UncalibratedArea.Clone();
            SwapSizingCurveSetups(setup.SizingCurveSetups);
        }

        /// <summary>
        /// The returned setup refers to this backup's own area, not to a copy; the curves are
        /// cloned.
        /// </summary>
        public PhaseCoherenceConfigurationBackupSetup ExtractSetup()
        {
            return new PhaseCoherenceConfigurationBackupSetup
            {
                IsTcgCalibrated = IsTcgCalibrated,
                UncalibratedArea = UncalibratedArea,
                SizingCurveSetups = SizingCurveSetups.Select(s => s.Clone()).ToList()
            };
        }

        /// <summary>
        /// Refills the existing list rather than replacing it, so references to SizingCurveSetups
        /// held elsewhere see the new curves. Each incoming curve is cloned on the way in.
        /// </summary>
        public void SwapSizingCurveSetups(IEnumerable<SizingCurveSetup> sizingCurveSetups)
        {
            SizingCurveSetups.Clear();
            SizingCurveSetups.AddRange(sizingCurveSetups.Select(s => s.Clone()));
        }
    }
}
