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
    ///     Update TFM Calculator for AOD
    /// </summary>
    internal class TfmCalculatorAodUpdater : TfmCalculatorUpdater
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="TfmCalculatorAodUpdater"/>.
        /// </summary>
        internal TfmCalculatorAodUpdater()
        {
            // Parameters are built on first access of TfmCalculatorParameters, not here, so
            // constructing an updater costs nothing until the calculator is used.
            LazyInitializeCalculatorParameter(out _parameters);
        }

        /// <summary>
        /// Creates a new instance of <see cref="TfmCalculatorAodUpdater"/> using another <see cref="ITfmCalculatorUpdater"/> instance as a template.
        /// </summary>
        /// <param name="other">The other template <see cref="ITfmCalculatorUpdater"/> instance.</param>
        internal TfmCalculatorAodUpdater(ITfmCalculatorUpdater other)
        {
            if (other == null)
            {
                // With no template, start from default AOD parameters, the same state as the
                // parameterless constructor.
                LazyInitializeCalculatorParameter(out _parameters);
                return;
            }

            if (other is TfmCalculatorAodUpdater)
            {
                var copy = other as TfmCalculatorAodUpdater;
                // The Lazy instance itself is shared, so both updaters read and change one
                // parameter object; edits through either are seen by the other.
                _parameters = copy._parameters;
                return;
            }
 
            // A different updater kind is converted from its base parameters; the lambda captures
            // other and reads its parameters only when Value is first requested, not at
            // construction.
            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersAod>(() => new TotalFocusingMethodCalculatorParametersAod(other.TfmCalculatorParameters));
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
        ///     AOD Calculator parameters
        /// </summary>
        private readonly Lazy<TotalFocusingMethodCalculatorParametersAod> _parameters;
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
            // Box parts get no AOD grid; the delay and gain map grids keep whatever values they
            // already held.
            if (specimen.PartType.Value == PartType.Box)
            {
                return;
            }

            // The zone is rebuilt relative to the probe shifted by indexOffset, so the grid bounds
            // below are already offset on the index axis.
            ITfmZoneInfo parallelZone = computationZone.GetParallelZoneRelativeToProbe(new NumericValueData<double>(indexOffset.Value, indexOffset.Resolution, indexOffset.Unit));

            #region Update delays grid

            DelayCalculatorCLI.GridInformationParallel gridInfoForDelays = _parameters.Value.ConcreteGridInfoForDelays;

            gridInfoForDelays.MinIndex = parallelZone.IndexMinimum.Value;
            gridInfoForDelays.MaxIndex = parallelZone.IndexMaximum.Value;
            // The delay grid uses the zone's own sample counts; a negative or fractional count
            // would be cut or wrap in the uint cast.
            gridInfoForDelays.ResolutionIndex = (uint)parallelZone.IndexCount.Value;

            gridInfoForDelays.MinDepth = parallelZone.DepthMinimum.Value;
            gridInfoForDelays.MaxDepth = parallelZone.DepthMaximum.Value;
            gridInfoForDelays.ResolutionDepth = (uint)parallelZone.DepthCount.Value;

            // Scan is collapsed to a single slice at zero, making this a two-dimensional index by
            // depth grid.
            gridInfoForDelays.ResolutionScan = 1;
            gridInfoForDelays.MaxScan = 0;
            gridInfoForDelays.MinScan = 0;
            #endregion Update delays grid

            #region Update GainMap grid

            DelayCalculatorCLI.GridInformationParallel gridInfoForGainMap = _parameters.Value.ConcreteGridInfoForGainMap;

            gridInfoForGainMap.MinIndex = parallelZone.IndexMinimum.Value;
            gridInfoForGainMap.MaxIndex = parallelZone.IndexMaximum.Value;
            // Gain map spacing is about 0.002 per sample with at least 2 samples; e.g. an index
            // span of 0.05 gives Ceiling(25) = 25, a span of 0.001 gives 1 and is raised to 2.
            gridInfoForGainMap.ResolutionIndex = Math.Max((uint)Math.Ceiling((parallelZone.IndexMaximum.Value - parallelZone.IndexMinimum.Value) / 0.002), 2u);

            gridInfoForGainMap.MinDepth = parallelZone.DepthMinimum.Value;
            gridInfoForGainMap.MaxDepth = parallelZone.DepthMaximum.Value;
            gridInfoForGainMap.ResolutionDepth = Math.Max((uint)Math.Ceiling((parallelZone.DepthMaximum.Value - parallelZone.DepthMinimum.Value) / 0.002), 2u);

            gridInfoForGainMap.MinScan = 0;
            gridInfoForGainMap.MaxScan = 0;
            gridInfoForGainMap.ResolutionScan = 1;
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

            // Both depth bounds below come from this thickness in meters, so the specimen must be
            // assimilable to a plate.
            double specimenThicknessInMeters = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

            gridInfoForAim.MinScan = 0;
            gridInfoForAim.MinIndex = GetGridInfoMinIndex(configInfo);
            // Depth starts at 1 mm when the part is thicker than that; thinner parts start at half
            // thickness, e.g. 0.0008 m gives 0.0004 m.
            gridInfoForAim.MinDepth = 0.001 < specimenThicknessInMeters ? 0.001 : specimenThicknessInMeters / 2;

            gridInfoForAim.MaxScan = 0;
            // Depends on MinIndex set above, so the order of these two assignments matters.
            gridInfoForAim.MaxIndex = GetGridInfoMaxIndex(gridInfoForAim.MinIndex, configInfo);
            // Stops 0.2 mm short of the back wall; a thickness under 0.0002 m would put MaxDepth
            // below zero.
            gridInfoForAim.MaxDepth = specimenThicknessInMeters - 0.0002;

            gridInfoForAim.ResolutionScan = 1u;
            // Fixed 6 by 5 by 1 sampling for AIM, independent of the zone size.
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
            PartType partType = specimen.PartType.Value;
            // Box parts leave the specimen section of the configuration unchanged.
            if (partType == PartType.Box)
            {
                return;
            }

            // Pipe maps to a cylinder; every other non-box part type is described as surfaces.
            configInfo.SpecimenInformations.Type = partType == PartType.Pipe
                ? DelayCalculatorCLI.SpecimenType.Cylinder
                : DelayCalculatorCLI.SpecimenType.Surfaces;

            // Width and length are set to 100 m so the specimen edges never limit the computation.
            configInfo.SpecimenInformations.Width = UnitUtils.Convert(DefaultWidthInMillimeters, UnitType.Millimeter, UnitType.Meter);
            configInfo.SpecimenInformations.Length = UnitUtils.Convert(DefaultLengthInMillimeters, UnitType.Millimeter, UnitType.Meter);

            configInfo.SpecimenInformations.Thickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);
            configInfo.SpecimenInformations.OuterDiameter = GetSpecimenOuterDiameter(specimen);

            configInfo.SpecimenInformations.Orientation = DelayCalculatorCLI.OrientationType.Axial;

            // The longitudinal velocity is required and the indexer throws if it is missing;
            // transverse falls back to 0 when absent.
            configInfo.SpecimenInformations.LongitudinalVelocity = velocities[WaveType.Longitudinal].TotalVelocity.Value;
            configInfo.SpecimenInformations.TransverseVelocity = velocities.TryGetValue(WaveType.Transverse, out var transverseVelocity) ? transverseVelocity.TotalVelocity.Value : 0;

            IMaterialClass materialClass = specimen.GetPart().MaterialClass;
            configInfo.SpecimenInformations.Density = materialClass.Density.Value;
            // The debug option zeroes both attenuation coefficients, which removes attenuation
            // from the AIM and TCG computations.
            configInfo.SpecimenInformations.LongitudinalWaveAttenuationCoefficient = Model.DebugOptions.DisableTcgAim ? 0.0 : materialClass.LongitudinalWaveAttenuationCoefficient.Value;
            configInfo.SpecimenInformations.TransverseWaveAttenuationCoefficient = Model.DebugOptions.DisableTcgAim ? 0.0 : materialClass.ShearWaveAttenuationCoefficient.Value;
        }
        #endregion

        #region Lazy Initializer helpers

        /// <summary>
        /// Lazies the initialize calculator parameter.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        private static void LazyInitializeCalculatorParameter(out Lazy<TotalFocusingMethodCalculatorParametersAod> parameters)
        {
            parameters = new Lazy<TotalFocusingMethodCalculatorParametersAod>();
        }
        #endregion
    }
}
