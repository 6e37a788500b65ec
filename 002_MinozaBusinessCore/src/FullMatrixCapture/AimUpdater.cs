using BaseUtil.Net.Unit;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Serv as Model for <see cref="TotalFocusingMethodContextGroup"/> Aim.
    /// </summary>
    internal class AimUpdater : IAimUpdater
    {
        private readonly TotalFocusingMethodContextGroup _group;
        private readonly TotalFocusingMethodAim _zone;
        private readonly Mechanical.IProbePositioning _probePositioning;

        /// <summary>
        /// The TFM calculations object
        /// </summary>
        public ITfmCalculator Calculator { get; set; }

        private bool _dirty = true;
        private bool _isRefreshNeeded;
        private readonly bool _updateIsDisabled;

        /// <summary>
        /// AimUpdater constructor
        /// </summary>
        /// <param name="group">Reference to the <see cref="TotalFocusingMethodContextGroup"/></param>
        /// <param name="calculator">Reference to the <see cref="ITfmCalculator"/></param>
        /// <param name="zone">Reference to the TFM zone for the aim</param>
        /// <param name="getProbePositioning">Reference to the <see cref="Mechanical.IProbePositioning"/></param>
        public AimUpdater(TotalFocusingMethodContextGroup group,
            ITfmCalculator calculator,
            TotalFocusingMethodAim zone, 
            Mechanical.IProbePositioning getProbePositioning)
        {
            _group = group;
            Calculator = calculator;
            _probePositioning = getProbePositioning;

            _zone = zone;
            // This setting is read once at construction, so changing it later does not affect this
            // instance.
            _updateIsDisabled = DeveloperSettingsFile.CurrentSettings.TfmCalculatorSettings.DisableAimComputation;
        }

        /// <summary>
        /// AimUpdater Property. Indicates if the refresh is needed.
        /// </summary>
        public bool IsRefreshNeeded
        {
            get => _isRefreshNeeded;
            set
            {
                _isRefreshNeeded = value;
                // Setting this property triggers an update. An update that was blocked earlier
                // runs as soon as a refresh becomes needed.
                Update();
            }
        }

        /// <summary>
        /// Request to update the Aim.
        /// </summary>
        public void RequestUpdateAim()
        {
            _dirty = true;
            Update();
        }

        /// <summary>
        /// Determines if updating is needed and possible.
        /// </summary>
        private bool CanUpdate()
        {
            if (DebugOptions.TfmCalcDisableAimComputation)
            {
                return false;
            }

            if (_updateIsDisabled)
            {
                return false;
            }

            // An update needs both a pending change and a refresh request, so a hidden zone does
            // not compute until it is asked for.
            return _dirty && IsRefreshNeeded;
        }

        private void Update()
        {
            if (!CanUpdate())
            {
                return;
            }

            // The dirty flag is cleared before computing, so a failed calculation is not retried
            // until the next RequestUpdateAim.
            _dirty = false;

            // The zone is cleared first, so a failure leaves it empty instead of showing stale
            // amplitudes.
            _zone.Clear();

            // The calculator must receive this group's parameters before CalculateAim runs.
            Calculator.SetParametersForGroup(_group);

            var amplitudes = Calculator.CalculateAim(_group.ID, out double sensitivityIndex, _group.IsScattererDirectional.Value, _group.ScattererAngle.Value);

            // An empty result means the calculation failed. The error is logged and the zone stays
            // empty.
            if (amplitudes.Length == 0)
            {
                Diagnostic.DiagnosticSingleton.Instance.Logger.LogError("Unable to compute the TFM zone of influence.",
                    "Update");
                return;
            }

            TotalFocusingMethodContextGroup.GetTransformation(_probePositioning, _group.Specimen,
                out double originX, out double directionX, out double directionZ);

            _zone.UpdateGridInfo(ChooseGrid());
            _zone.SensitivityIndex = sensitivityIndex;
            _zone.UpdateAmplitudesAndPositions(amplitudes, originX, directionX, directionZ);
        }

        /// <summary>
        /// Determines which grid to use.
        /// </summary>
        private DelayCalculatorCLI.GridInformation ChooseGrid()
        {
            return Calculator.Parameters.GridInfoForAim;
        }
    }
}
