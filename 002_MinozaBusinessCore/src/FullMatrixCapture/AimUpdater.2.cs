/*
 * Recomputes a TFM aim (zone of influence) into a shared zone object, but only when a refresh is
 * wanted and new data is pending. Setting IsRefreshNeeded or calling RequestUpdateAim are the two
 * entry points, and both go through Update. Update clears the zone and configures the calculator
 * for the group. It then gets the amplitude matrix and sensitivity index, gets the probe placement
 * transform, and writes the grid, the index and the transformed amplitudes back into the zone. A
 * debug option or a developer setting turns the computation off entirely.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal class AimUpdater : IAimUpdater
    {
        private readonly TotalFocusingMethodContextGroup _group;
        private readonly TotalFocusingMethodAim _zone;
        private readonly IProbePositioning _probePositioning;
        private bool _isRefreshNeeded;
        /// <summary>
        /// Starts true, so the first time IsRefreshNeeded is set to true the aim is computed
        /// without a prior RequestUpdateAim.
        /// </summary>
        private bool _dirty = true;
        /// <summary>
        /// Read once in the constructor, so changing the developer setting later does not affect an
        /// existing instance.
        /// </summary>
        private readonly bool _updateIsDisabled;

        public AimUpdater(TotalFocusingMethodContextGroup group,
            ITfmCalculator calculator,
            TotalFocusingMethodAim zone,
            IProbePositioning getProbePositioning)
        {
            _group = group;
            Calculator = calculator;
            _probePositioning = getProbePositioning;
            _zone = zone;
            _updateIsDisabled = DeveloperSettingsFile.CurrentSettings.TfmCalculatorSettings.DisableAimComputation;
        }

        public ITfmCalculator Calculator { get; set; }

        public bool IsRefreshNeeded
        {
            get { return _isRefreshNeeded; }
            set
            {
                _isRefreshNeeded = value;
                // Setting true with a pending request computes immediately; setting false only
                // blocks later updates and leaves the current zone content as is.
                Update();
            }
        }

        public void RequestUpdateAim()
        {
            _dirty = true;
            Update();
        }

        private bool CanUpdate()
        {
            if (DebugOptions.TfmCalcDisableAimComputation || _updateIsDisabled)
            {
                return false;
            }

            // Both flags are required: requests made while refresh is off stay pending and run
            // once refresh is turned back on.
            return _dirty && _isRefreshNeeded;            
        }

        private void Update()
        {
            if (!CanUpdate())
            {
                return;
            }
            // Cleared before computing, so a failed (null) result is not retried until
            // RequestUpdateAim marks the data dirty again, and the zone stays cleared.
            _dirty = false;
            _zone.Clear();
            // Must precede CalculateAim and ChooseGrid, both of which depend on the calculator's
            // parameters for this group.
            Calculator.SetParametersForGroup(_group);
            double[,] matrix;
            double sensitivityIndex;
            matrix = Calculator.CalculateAim(_group.ID, out sensitivityIndex, (bool)_group.IsScattererDirectional.Value, _group.ScattererAngle.Value);
            if (matrix == null)
            {
                DiagnosticSingleton.Instance.Logger.LogError("Unable to compute the TFM zone of influence.", "Update");
                return;
            }
            double transformationAngle, translationX, translationY;
            TotalFocusingMethodContextGroup.GetTransformation(_probePositioning, out transformationAngle, out translationX, out translationY);
            // The grid info is set before the amplitudes so the positions are laid out on the
            // current aim grid.
            _zone.UpdateGridInfo(ChooseGrid());
            _zone.SensitivityIndex = sensitivityIndex;
            _zone.UpdateAmplitudesAndPositions(matrix, transformationAngle, translationX, translationY);
        }

        private DelayCalculatorCLI.GridInformation ChooseGrid()
        {
            return Calculator.Parameters.GridInfoForAim;
        }
    }
}
