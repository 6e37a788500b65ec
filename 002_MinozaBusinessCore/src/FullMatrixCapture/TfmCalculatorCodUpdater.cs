/*
 * Fills the cylindrical TFM calculator parameters from a specimen, a computation zone and the
 * current setup. The parameters object is created lazily; it is shared outright when built from
 * another COD updater, and otherwise converted from the other updater's base parameters on first
 * use. The delay and gain map grids are both written from one cylindrical zone found from the
 * index offset and the part's outer radius. The aim grid comes from the pipe's radius and
 * thickness plus the setup's index range turned into angles. Specimen details are written only for
 * axial pipes, after which the base implementation adds its part.
 */
namespace Minoza.BusinessCore.FullMatrixCapture
{
    using System;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Data;
    using Model;
    using Model.Specimen;
    using PhasedArray;
    using Specimen;
    using Model.UltrasoundTechnology;
    using FullMatrixCaptureCalculator;

    /// <summary>
    ///     Update TFM Calculator for COD
    /// </summary>
    internal class TfmCalculatorCodUpdater : TfmCalculatorUpdater
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="TfmCalculatorCodUpdater" />.
        /// </summary>
        internal TfmCalculatorCodUpdater()
        {
            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersCod>();
        }

        /// <summary>
        /// Creates a new instance of <see cref="TfmCalculatorCodUpdater" /> using another <see cref="ITfmCalculatorUpdater" /> instance as a template.
        /// </summary>
        /// <param name="other">The other template <see cref="ITfmCalculatorUpdater" /> instance.</param>
        internal TfmCalculatorCodUpdater(ITfmCalculatorUpdater other)
        {
            // With no template, start from default COD parameters.
            if (other == null)
            {
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersCod>();
                return;
            }

            if (other is TfmCalculatorCodUpdater)
            {
                var copy = other as TfmCalculatorCodUpdater;
                // Both updaters now hold the same Lazy instance, so they read and write one
                // parameters object and changes made through either are seen by both.
                _parameters = copy._parameters;
                return;
            }

            // For any other updater type, the conversion waits until Value is first read; the
            // lambda captures other, so its parameters are read at that moment, not during
            // construction.
            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersCod>(() => new TotalFocusingMethodCalculatorParametersCod(other.TfmCalculatorParameters));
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
        ///     COD Calculator parameters
        /// </summary>
        private readonly Lazy<TotalFocusingMethodCalculatorParametersCod> _parameters;
        #endregion

        #region Helpers

        /// <summary>
        /// Updates the grid information for delays.
        /// </summary>
        /// <param name="indexOffset">The offset on the index axis. (zero means 'top of the gate')</param>
        /// <param name="specimen">The specimen we are working on</param>
        /// <param name="computationZone">The computation zone</param>
        public override void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset, ISpecimen specimen, ITotalFocusingMethodComputationZone computationZone)
        {
            // Box parts leave both the delay grid and the gain map grid as they were.
            if (specimen.PartType.Value == PartType.Box)
            {
                return;
            }

            DelayCalculatorCLI.GridInformationCylindrical gridInfoForDelays = _parameters.Value.ConcreteGridInfoForDelays;
            // Bar parts supply their radius; every other non-box part type is read through
            // Pipe.OuterRadius.
            IBoundedValue<double> outerRadius = specimen.PartType.Value == PartType.Bar ? specimen.Bar.Radius : specimen.Pipe.OuterRadius;
            ITfmZoneInfo cylindricalZone = computationZone.GetCylindricalZoneRelativeToProbe(new NumericValueData<double>(indexOffset.Value, indexOffset.Resolution, indexOffset.Unit),
                new NumericValueData<double>(outerRadius.Value, outerRadius.Resolution, outerRadius.Unit));

            #region Update delays grid

            gridInfoForDelays.OuterRadius = cylindricalZone.OuterRadius.Value;

            // Min and max scan both take the zone's scan offset and ResolutionScan is 1, so the
            // grid is a single slice at that scan position.
            gridInfoForDelays.MinScan = cylindricalZone.ScanOffset.Value;
            gridInfoForDelays.MinAngle = cylindricalZone.IndexMinimum.Value;
            gridInfoForDelays.MinDepth = cylindricalZone.DepthMinimum.Value;

            gridInfoForDelays.MaxScan = cylindricalZone.ScanOffset.Value;
            gridInfoForDelays.MaxAngle = cylindricalZone.IndexMaximum.Value;
            gridInfoForDelays.MaxDepth = cylindricalZone.DepthMaximum.Value;

            gridInfoForDelays.ResolutionScan = 1;
            // The zone's counts are cast to uint, so the delay grid's resolution follows the
            // computation zone exactly.
            gridInfoForDelays.ResolutionAngle = (uint)cylindricalZone.IndexCount.Value;
            gridInfoForDelays.ResolutionDepth = (uint)cylindricalZone.DepthCount.Value;
            #endregion Update delays grid

            #region Update GainMap grid

            DelayCalculatorCLI.GridInformationCylindrical gridInfoForGainMap = _parameters.Value.ConcreteGridInfoForGainMap;

            gridInfoForGainMap.OuterRadius = cylindricalZone.OuterRadius.Value;
            gridInfoForGainMap.MinScan = cylindricalZone.ScanOffset.Value;
            gridInfoForGainMap.MinAngle = cylindricalZone.IndexMinimum.Value;
            gridInfoForGainMap.MinDepth = cylindricalZone.DepthMinimum.Value;

            gridInfoForGainMap.MaxScan = cylindricalZone.ScanOffset.Value;
            gridInfoForGainMap.MaxAngle = cylindricalZone.IndexMaximum.Value;
            gridInfoForGainMap.MaxDepth = cylindricalZone.DepthMaximum.Value;

            gridInfoForGainMap.ResolutionScan = 1;
            // Gain map resolution ignores the zone's counts and uses one step per 0.002 of span,
            // rounded up, with at least 2 points; a depth span of 0.0095 gives ceil(4.75) = 5,
            // while a span of 0.001 gives 1, which is raised to 2.
            gridInfoForGainMap.ResolutionAngle = Math.Max((uint)Math.Ceiling((cylindricalZone.IndexMaximum.Value - cylindricalZone.IndexMinimum.Value) / 0.002), 2u);
            gridInfoForGainMap.ResolutionDepth = Math.Max((uint)Math.Ceiling((cylindricalZone.DepthMaximum.Value - cylindricalZone.DepthMinimum.Value) / 0.002), 2u);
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
            DelayCalculatorCLI.GridInformationCylindrical gridInfoForAim = _parameters.Value.ConcreteGridInfoForAim;
            DelayCalculatorCLI.TfmSetup configInfo = _parameters.Value.TfmSetup;

            // A null specimen or a missing pipe yields null here, and the method then returns with
            // the aim grid left unchanged.
            IBoundedValue<double> specimenExternalRadius = specimen?.Pipe?.OuterRadius;
            IBoundedValue<double> specimenThickness = specimen?.Pipe?.Thickness;

            if (specimenExternalRadius == null || specimenThickness == null)
            {
                return;
            }
           
            double specimenThicknessInMeters = GetValueInMeters(specimenThickness);

            gridInfoForAim.MinScan = 0;
            gridInfoForAim.MaxScan = 0;

            // The index bounds come from the setup through the base helpers and are turned into
            // angles further down.
            double minIndex = GetGridInfoMinIndex(configInfo);
            double maxIndex = GetGridInfoMaxIndex(minIndex, configInfo);

            // Above 1 mm of thickness the aim grid starts 0.1 mm deep; otherwise at half the
            // thickness. At 20 mm the depth runs from 0.0001 to 0.0198 m; at 0.8 mm from 0.0004 to
            // 0.0006 m.
            gridInfoForAim.MinDepth = 0.001 < specimenThicknessInMeters ? 0.0001 : specimenThicknessInMeters / 2;
            gridInfoForAim.MaxDepth = specimenThicknessInMeters - 0.0002;

            gridInfoForAim.ResolutionScan = 1u;

            // The index bounds are passed with the outer radius in meters, so the angular range is
            // taken on the outer surface.
            gridInfoForAim.MinAngle = Conversions.ConvertCircularSegmentToAngle(minIndex, GetValueInMeters(specimenExternalRadius));
            gridInfoForAim.MaxAngle = Conversions.ConvertCircularSegmentToAngle(maxIndex, GetValueInMeters(specimenExternalRadius));

            gridInfoForAim.OuterRadius = GetValueInMeters(specimenExternalRadius);

            // The aim grid uses a fixed 10 by 10 angle and depth grid whatever the zone size.
            gridInfoForAim.ResolutionDepth = 10u;
            gridInfoForAim.ResolutionAngle = 10u;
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
            // Anything other than an axial pipe leaves configInfo untouched, and the base
            // implementation is not called either.
            if (!Specimen.Specimen.IsAxialPipe(specimen))
            {
                return;
            }

            configInfo.SpecimenInformations.Type = DelayCalculatorCLI.SpecimenType.Cylinder;
            // Pipe length is passed in meters, like thickness and diameter below.
            configInfo.SpecimenInformations.Length = GetValueInMeters(specimen.Pipe.Length);

            configInfo.SpecimenInformations.Thickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);
            configInfo.SpecimenInformations.OuterDiameter = GetSpecimenOuterDiameter(specimen);

            // Unlike the other geometric fields, orientation is fixed and does not depend on the
            // specimen.
            configInfo.SpecimenInformations.Orientation = DelayCalculatorCLI.OrientationType.Circumferential;

            // The base implementation runs only after the cylinder geometry above has been
            // written.
            base.SetSpecimenInformations(configInfo, specimen, velocities);
        }
        #endregion

        #region Uniformisation

        /// <summary>
        /// Gets the value in meters.
        /// </summary>
        /// <param name="valueSource">The value source.</param>
        private static TValue GetValueInMeters<TValue>(IBoundedValue<TValue> valueSource) where TValue : IComparable
        {
            // Converts from the value's own unit to meters; only the value is returned, its
            // resolution is dropped.
            return UnitUtils.Convert(valueSource.Value, valueSource.Unit, UnitType.Meter);
        }
        #endregion
    }
}
