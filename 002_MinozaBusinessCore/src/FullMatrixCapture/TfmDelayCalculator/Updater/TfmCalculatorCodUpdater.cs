/*
 * Fills the COD variant of the delay-calculator parameters, whose grids are cylindrical: positions
 * are given as angle and depth at a scan offset around an outer radius. The parameters are held in
 * a Lazy that is either new, shared with another updater of the same type, or converted from
 * another updater's parameters on first access. The delay update maps the computation zone onto
 * the part's radius and writes both the delay grid and a coarser gain-map grid. The aim update
 * turns the index limits from the setup into angles on the pipe. The specimen step describes only
 * axial pipes and then calls the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Data;
using DelayCalculatorCLI;
using log4net;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using PartType = Minoza.Model.Specimen.PartType;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater
{
    internal class TfmCalculatorCodUpdater : TfmCalculatorUpdater
    {
        #region Declarations

        /// <summary>
        /// Shared by reference when this updater is built from another COD updater, so both see the
        /// same parameters object.
        /// </summary>
        private readonly Lazy<TotalFocusingMethodCalculatorParametersCod> _parameters;

        #endregion

        #region TfmCalculatorUpdater overrides

        public override TfmCalculatorParametersBase TfmCalculatorParameters => _parameters.Value;

        #endregion

        #region Initialization

        internal TfmCalculatorCodUpdater()
        {
            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersCod>();
        }

        internal TfmCalculatorCodUpdater(ITfmCalculatorUpdater other)
        {
            if (other == null)
            {
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersCod>();
                return;
            }

            if (other is TfmCalculatorCodUpdater codParameters)
            {
                _parameters = codParameters._parameters;
            }
            else
            {
                // Conversion from a different updater type waits until first access and reads the
                // source's parameters at that moment.
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersCod>(() => {
                    return new TotalFocusingMethodCalculatorParametersCod(other.TfmCalculatorParameters);
                });
            }
        }

        #endregion

        #region Updaters

        public override void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset,
                                                            ISpecimen specimen,
                                                            ITotalFocusingMethodComputationZone computationZone)
        {
            // Plates leave both cylindrical grids as they were.
            if (specimen.PartType.Value == PartType.Plate)
            {
                return;
            }
            GridInformationCylindrical gridinfo = _parameters.Value.ConcreteGridInfoForDelays;

            // Bars use their radius and every other part type uses the pipe's outer radius, so a
            // non-bar part must have pipe geometry here.
            var radius = specimen.PartType.Value == PartType.Bar ? specimen.Bar.Radius : specimen.Pipe.OuterRadius;

            // The value, resolution and unit of both the offset and the radius are passed on, so
            // the zone receives each quantity with its own unit.
            ITfmZoneInfo coordinates = computationZone.GetCylindricalZoneRelativeToProbe(
                new NumericValueData<double>(indexOffset.Value, indexOffset.Resolution, indexOffset.Unit),
                new NumericValueData<double>(radius.Value, radius.Resolution, radius.Unit));

            gridinfo.OuterRadius = coordinates.OuterRadius.Value;
            // The scan minimum and maximum are the same offset with one sample, which fixes the
            // grid to a single cross-section; the zone's index limits become the angle limits.
            gridinfo.MinScan = coordinates.ScanOffset.Value;
            gridinfo.MinAngle = coordinates.IndexMinimum.Value;
            gridinfo.MinDepth = coordinates.DepthMinimum.Value;
            gridinfo.MaxScan = coordinates.ScanOffset.Value;
            gridinfo.MaxAngle = coordinates.IndexMaximum.Value;
            gridinfo.MaxDepth = coordinates.DepthMaximum.Value;
            gridinfo.ResolutionScan = 1;
            gridinfo.ResolutionAngle = (uint)coordinates.IndexCount.Value;
            gridinfo.ResolutionDepth = (uint)coordinates.DepthCount.Value;

            // GainMap shall use a different resolution
            GridInformationCylindrical gridinfoGainMap = _parameters.Value.ConcreteGridInfoForGainMap;

            gridinfoGainMap.OuterRadius = coordinates.OuterRadius.Value;
            gridinfoGainMap.MinScan = coordinates.ScanOffset.Value;
            gridinfoGainMap.MinAngle = coordinates.IndexMinimum.Value;
            gridinfoGainMap.MinDepth = coordinates.DepthMinimum.Value;
            gridinfoGainMap.MaxScan = coordinates.ScanOffset.Value;
            gridinfoGainMap.MaxAngle = coordinates.IndexMaximum.Value;
            gridinfoGainMap.MaxDepth = coordinates.DepthMaximum.Value;
            gridinfoGainMap.ResolutionScan = 1;
            // Gain-map counts use the inherited Resolution step with a floor of 2: an angle span
            // of 3.2 steps gives 4, and a zero span gives 2.
            gridinfoGainMap.ResolutionAngle = Math.Max((uint)Math.Ceiling((coordinates.IndexMaximum.Value -
                                                                       coordinates.IndexMinimum.Value) / Resolution),
                                                        2);
            gridinfoGainMap.ResolutionDepth = Math.Max((uint)Math.Ceiling((coordinates.DepthMaximum.Value -
                                                                       coordinates.DepthMinimum.Value) / Resolution),
                                                    2);
        }

        public override void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe)
        {
            GridInformationCylindrical gridinfo = _parameters.Value.ConcreteGridInfoForAim;
            TfmSetup configInfo = _parameters.Value.TfmSetup;

            // Null-conditional access makes a missing specimen, pipe, radius or thickness return
            // early and leave the aim grid unchanged.
            IBoundedValue<double> outerRadius = specimen?.Pipe?.OuterRadius;
            IBoundedValue<double> thickness = specimen?.Pipe?.Thickness;

            if (outerRadius is null || thickness is null)
            {
                return; 
            }

            // Adapt aim calculation
            var specimenThickness = GetValueInMeters(thickness);
            gridinfo.MinScan = 0;
            gridinfo.MaxScan = 0;

            var indexMin = GetGridInfoMinIndex(configInfo);
            var indexMax = GetGridInfoMaxIndex(indexMin, configInfo);

            // Starts 0.1 mm below the surface for parts thicker than 1 mm, and otherwise at half
            // the thickness (0.6 mm gives 0.3 mm); the bottom stops 0.2 mm above the back wall.
            gridinfo.MinDepth = specimenThickness > 1.0 * Millimeter ? 0.1 * Millimeter : specimenThickness / 2;
            gridinfo.MaxDepth = specimenThickness - 0.2 * Millimeter;

            gridinfo.ResolutionScan = 1;

            // The index limits from the base helpers are lengths along the surface; they are
            // turned into angles on the outer radius, both taken in meters.
            gridinfo.MinAngle = Conversions.ConvertCircularSegmentToAngle(indexMin, GetValueInMeters(outerRadius));
            gridinfo.MaxAngle = Conversions.ConvertCircularSegmentToAngle(indexMax, GetValueInMeters(outerRadius));
            gridinfo.OuterRadius = GetValueInMeters(outerRadius);
            // A fixed 10 by 10 angle-depth aim grid with a single scan position.
            gridinfo.ResolutionDepth = 10;
            gridinfo.ResolutionAngle = 10;
        }

        #endregion

        #region SetClassMembers

        /// <summary>
        /// Only axial pipes are described; for any other specimen nothing is written, including the
        /// base class's part.
        /// </summary>
        protected override void SetSpecimenInformations(TfmSetup configInfo, ISpecimen specimen,
                                                        IDictionary<WaveType, IVelocity> velocities)
        {

            if (!specimen.IsAxialPipe())
            {
                return;
            }

            configInfo.SpecimenInformations.Type = SpecimenType.Pipe;
            configInfo.SpecimenInformations.Length = GetValueInMeters(specimen.Pipe.Length);
            configInfo.SpecimenInformations.Thickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);
            configInfo.SpecimenInformations.OuterDiameter = GetSpecimenOuterDiameter(specimen);
            configInfo.SpecimenInformations.Orientation = OrientationType.Axis;

            // Runs after the geometry is set, so the base class adds its settings to the same
            // SpecimenInformations.
            base.SetSpecimenInformations(configInfo, specimen, velocities);
        }

        #endregion
        #region Private routines

        /// <summary>
        /// Converts from the value's own unit to meters, so a source in millimeters and one in
        /// meters give the same result.
        /// </summary>
        private static TValue GetValueInMeters<TValue>(IObservableValue<TValue> valueSource) where TValue : IComparable =>
            UnitUtils.Convert(valueSource.Value, valueSource.Unit, UnitType.Meter);

        #endregion
    }
}
