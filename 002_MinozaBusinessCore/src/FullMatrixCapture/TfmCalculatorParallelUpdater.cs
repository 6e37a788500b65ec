namespace Minoza.BusinessCore.FullMatrixCapture
{
    using System;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Data;
    using Model.Specimen;
    using PhasedArray;
    using Specimen;
    using Model.UltrasoundTechnology;
    using FullMatrixCaptureCalculator;

    /// <summary>
    ///     Update TFM Calculator for Parallel
    /// </summary>
    internal class TfmCalculatorParallelUpdater : TfmCalculatorUpdater
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="TfmCalculatorParallelUpdater"/>.
        /// </summary>
        internal TfmCalculatorParallelUpdater()
        {
            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersParallel>();
        }

        /// <summary>
        /// Creates a new instance of <see cref="TfmCalculatorParallelUpdater"/> using another <see cref="ITfmCalculatorUpdater"/> instance as a template.
        /// </summary>
        /// <param name="other">The other template <see cref="ITfmCalculatorUpdater"/> instance.</param>
        internal TfmCalculatorParallelUpdater(ITfmCalculatorUpdater other)
        {
            if (other == null)
            {
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersParallel>();
                return;
            }

            if (other is TfmCalculatorParallelUpdater)
            {
                var copy = other as TfmCalculatorParallelUpdater;
                _parameters = copy._parameters;
                return;
            }

            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersParallel>(() => new TotalFocusingMethodCalculatorParametersParallel(other.TfmCalculatorParameters));
        }
        #endregion

        #region Properties and fields

        /// <summary>
        /// Gets the base TFM calculator parameters.
        /// </summary>
        /// <value>
        /// The TFM calculator parameters.
        /// </value>
        public override TfmCalculatorParametersBase TfmCalculatorParameters => _parameters.Value;

        /// <summary>
        ///     Default width is 100000 millimeters. This value is overly superior to the real size of the specimen.
        /// </summary>
        private const double DefaultWidthInMillimeters = 100000;

        /// <summary>
        ///     Default length is 100000 millimeters. This value is overly superior to the real size of the specimen.
        /// </summary>
        private const double DefaultLengthInMillimeters = 100000;

        /// <summary>
        ///     Parallel Calculator parameters
        /// </summary>
        private readonly Lazy<TotalFocusingMethodCalculatorParametersParallel> _parameters;
        #endregion

        #region Helpers

        /// <summary>
        /// Updates the grid information for delays.
        /// </summary>
        /// <param name="indexOffset">The offset on the index axis</param>
        /// <param name="specimen">The specimen we are working on</param>
        /// <param name="computationZone">The computation zone</param>
        public override void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset, ISpecimen specimen, ITotalFocusingMethodComputationZone computationZone)
        {
            // The zone is rebuilt relative to the probe shifted by indexOffset; unlike the AOD
            // variant no part type is rejected here.
            ITfmZoneInfo parallelZone = computationZone.GetParallelZoneRelativeToProbe(new NumericValueData<double>(indexOffset.Value, indexOffset.Resolution, indexOffset.Unit));

            #region Update delays grid

            DelayCalculatorCLI.GridInformationParallel gridInfoForDelays = _parameters.Value.ConcreteGridInfoForDelays;

            // Scan is collapsed to a single slice at zero, making this a two-dimensional index by
            // depth grid.
            gridInfoForDelays.MinScan = 0;
            gridInfoForDelays.MinIndex = parallelZone.IndexMinimum.Value;
            gridInfoForDelays.MinDepth = parallelZone.DepthMinimum.Value;

            gridInfoForDelays.MaxScan = 0;
            gridInfoForDelays.MaxIndex = parallelZone.IndexMaximum.Value;
            gridInfoForDelays.MaxDepth = parallelZone.DepthMaximum.Value;

            gridInfoForDelays.ResolutionScan = 1;
            gridInfoForDelays.ResolutionIndex = (uint)parallelZone.IndexCount.Value;
            gridInfoForDelays.ResolutionDepth = (uint)parallelZone.DepthCount.Value;
            #endregion Update delays grid

            #region Update GainMap grid

            DelayCalculatorCLI.GridInformationParallel gridInfoForGainMap = _parameters.Value.ConcreteGridInfoForGainMap;

            gridInfoForGainMap.MinScan = 0;
            gridInfoForGainMap.MinIndex = parallelZone.IndexMinimum.Value;
            gridInfoForGainMap.MinDepth = parallelZone.DepthMinimum.Value;

            gridInfoForGainMap.MaxScan = 0;
            gridInfoForGainMap.MaxIndex = parallelZone.IndexMaximum.Value;
            gridInfoForGainMap.MaxDepth = parallelZone.DepthMaximum.Value;

            gridInfoForGainMap.ResolutionScan = 1;
            // Gain map spacing is about 0.002 per sample with at least 2; e.g. a depth span of
            // 0.03 gives 15.
            gridInfoForGainMap.ResolutionIndex = Math.Max((uint)Math.Ceiling((parallelZone.IndexMaximum.Value - parallelZone.IndexMinimum.Value) / 0.002), 2u);
            gridInfoForGainMap.ResolutionDepth = Math.Max((uint)Math.Ceiling((parallelZone.DepthMaximum.Value - parallelZone.DepthMinimum.Value) / 0.002), 2u);
            #endregion Update GainMap grid
        }
        #endregion

        #region AIM

        /// <summary>
        /// Update the grid used by aim calculation
        /// </summary>
        /// <param name="specimen">Specimen we are working on</param>
        /// <param name="probe">Probe we are working with</param>
        public override void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe)
        {
            DelayCalculatorCLI.GridInformationParallel gridInfoForAim = _parameters.Value.ConcreteGridInfoForAim;
            DelayCalculatorCLI.TfmSetup configInfo = _parameters.Value.TfmSetup;

           double specimenThicknessInMeters = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

           gridInfoForAim.MinScan = 0;
           gridInfoForAim.MinIndex = GetGridInfoMinIndex(configInfo);
           // Depth starts at 1 mm when the part is thicker than that; thinner parts start at half
           // thickness.
           gridInfoForAim.MinDepth = 0.001 < specimenThicknessInMeters ? 0.001 : specimenThicknessInMeters / 2;

           gridInfoForAim.MaxScan = 0;
           // Depends on MinIndex set above, so the order of these two assignments matters.
           gridInfoForAim.MaxIndex = GetGridInfoMaxIndex(gridInfoForAim.MinIndex, configInfo);
           // Stops 0.2 mm short of the back wall; a thickness under 0.0002 m would put MaxDepth
           // below zero.
           gridInfoForAim.MaxDepth = specimenThicknessInMeters - 0.0002;

           gridInfoForAim.ResolutionScan = 1u;
           gridInfoForAim.ResolutionIndex = 6u;
           gridInfoForAim.ResolutionDepth = 5u;
        }
        #endregion AIM

        #region Setup in TFM config

        /// <summary>
        /// Sets the specimen informations in the specified config.
        /// </summary>
        /// <param name="configInfo">The configuration information.</param>
        /// <param name="specimen">The specimen.</param>
        /// <param name="velocities">The velocities.</param>
        protected override void SetSpecimenInformations(DelayCalculatorCLI.TfmSetup configInfo, ISpecimen specimen, System.Collections.Generic.IDictionary<WaveType, IVelocity> velocities)
        {
            configInfo.SpecimenInformations.Type = DelayCalculatorCLI.SpecimenType.Panel;

            // Width and length are set to 100 m so the panel edges never limit the computation.
            configInfo.SpecimenInformations.Width = UnitUtils.Convert(DefaultWidthInMillimeters, UnitType.Millimeter, UnitType.Meter);
            configInfo.SpecimenInformations.Length = UnitUtils.Convert(DefaultLengthInMillimeters, UnitType.Millimeter, UnitType.Meter);

            configInfo.SpecimenInformations.Thickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);
            // A flat panel is given the largest possible diameter, so the surface has no
            // curvature.
            configInfo.SpecimenInformations.OuterDiameter = double.MaxValue;

            configInfo.SpecimenInformations.Orientation = DelayCalculatorCLI.OrientationType.Circumferential;

            base.SetSpecimenInformations(configInfo, specimen, velocities);
        }
        #endregion
    }
}
