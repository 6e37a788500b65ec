/*
 * Fills the parallel variant of the delay-calculator parameters, which treats every specimen as a
 * flat plate sampled on an index-depth grid with no scan extent. Its parameters Lazy is either
 * new, shared with another parallel updater, or converted from another updater's parameters on
 * first access. The delay update writes the zone's extents into the delay grid and into a coarser
 * gain-map grid. The aim update builds a small fixed grid from the thickness, and the specimen
 * step writes plate geometry before calling the base class. Unlike the AOD and COD updaters, none
 * of these steps skip any part type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater
{
    internal class TfmCalculatorParallelUpdater : TfmCalculatorUpdater
    {
        #region Constants

        /// <summary>
        /// Placeholder plate extents of 100000 mm, written as a width and length of 100 m.
        /// </summary>
        private const double DefaultWidthInMillimeters = 100000.0;
        private const double DefaultLengthInMillimeters = 100000.0;

        #endregion

        #region Declarations

        private readonly Lazy<TotalFocusingMethodCalculatorParametersParallel> _parameters;

        #endregion

        #region TfmCalculatorUpdater overrides

        public override TfmCalculatorParametersBase TfmCalculatorParameters => _parameters.Value;

        #endregion

        #region Initialization

        internal TfmCalculatorParallelUpdater()
        {
            _parameters = new Lazy<TotalFocusingMethodCalculatorParametersParallel>();
        }

        internal TfmCalculatorParallelUpdater(ITfmCalculatorUpdater other)
        {
            if (other == null)
            {
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersParallel>();
                return;
            }

            // Another parallel updater hands over its Lazy itself, so both share one parameters
            // object.
            if (other is TfmCalculatorParallelUpdater parallelParameters)
            {
                _parameters = parallelParameters._parameters;
            }
            else
            {
                // Any other updater's parameters are converted lazily and read at first access,
                // not at construction.
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersParallel>(() => {
                    return new TotalFocusingMethodCalculatorParametersParallel(other.TfmCalculatorParameters);
                });
            }
        }

        #endregion

        #region Updaters

        public override void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset, ISpecimen specimen, ITotalFocusingMethodComputationZone computationZone)
        {
            // Runs for every part type, mapping the zone onto a parallel grid relative to the
            // probe at the given index offset.
            ITfmZoneInfo coordinates = computationZone.GetParallelZoneRelativeToProbe(
                new NumericValueData<double>(indexOffset.Value, indexOffset.Resolution, indexOffset.Unit));

            GridInformationParallel gridinfo = _parameters.Value.ConcreteGridInfoForDelays;
            // Both scan limits are 0 with one sample, so only index and depth vary.
            gridinfo.MinScan = 0;
            gridinfo.MinIndex = coordinates.IndexMinimum.Value;
            gridinfo.MinDepth = coordinates.DepthMinimum.Value;
            gridinfo.MaxScan = 0;
            gridinfo.MaxIndex = coordinates.IndexMaximum.Value;
            gridinfo.MaxDepth = coordinates.DepthMaximum.Value;
            gridinfo.ResolutionScan = 1;
            gridinfo.ResolutionIndex = (uint)coordinates.IndexCount.Value;
            gridinfo.ResolutionDepth = (uint)coordinates.DepthCount.Value;

            // GainMap shall use a different resolution
            GridInformationParallel gridinfoGainMap = _parameters.Value.ConcreteGridInfoForGainMap;

            gridinfoGainMap.MinScan = 0;
            gridinfoGainMap.MinIndex = coordinates.IndexMinimum.Value;
            gridinfoGainMap.MinDepth = coordinates.DepthMinimum.Value;
            gridinfoGainMap.MaxScan = 0;
            gridinfoGainMap.MaxIndex = coordinates.IndexMaximum.Value;
            gridinfoGainMap.MaxDepth = coordinates.DepthMaximum.Value;
            gridinfoGainMap.ResolutionScan = 1;
            // Gain-map counts follow the inherited Resolution step with a minimum of 2; an index
            // span of 4.1 steps gives 5 points.
            gridinfoGainMap.ResolutionIndex = Math.Max((uint)Math.Ceiling((coordinates.IndexMaximum.Value -
                                                                           coordinates.IndexMinimum.Value) / Resolution),
                                                       2);
            gridinfoGainMap.ResolutionDepth = Math.Max((uint)Math.Ceiling((coordinates.DepthMaximum.Value -
                                                                           coordinates.DepthMinimum.Value) / Resolution),
                                                       2);
        }

        public override void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe)
        {
            GridInformationParallel gridinfo = _parameters.Value.ConcreteGridInfoForAim;
            TfmSetup configInfo = _parameters.Value.TfmSetup;
            double specimenThickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

            // Adapt aim calculation
            gridinfo.MinScan = 0;

            gridinfo.MinIndex = GetGridInfoMinIndex(configInfo);
            // Sits 1 mm below the surface for thicknesses over 1 mm, and otherwise at half the
            // thickness.
            gridinfo.MinDepth = specimenThickness > 1.0 * Millimeter ? 1.0 * Millimeter : specimenThickness / 2;

            gridinfo.MaxScan = 0;

            // The maximum index comes from the minimum index and the setup through the base
            // helper, so the minimum must be set first.
            gridinfo.MaxIndex = GetGridInfoMaxIndex(gridinfo.MinIndex, configInfo);
            gridinfo.MaxDepth = specimenThickness - 0.2 * Millimeter;

            gridinfo.ResolutionScan = 1;

            // A fixed 6 by 5 index-depth aim grid.
            gridinfo.ResolutionIndex = 6;
            gridinfo.ResolutionDepth = 5;
        }

        #endregion

        #region SetClassMembers

        protected override void SetSpecimenInformations(TfmSetup configInfo, ISpecimen specimen,
                                                        IDictionary<WaveType, IVelocity> velocities)
        {
            // Every specimen is sent as a plate, whatever its part type.
            configInfo.SpecimenInformations.Type = DelayCalculatorCLI.SpecimenType.Plate;

            configInfo.SpecimenInformations.Width = UnitUtils.Convert(DefaultWidthInMillimeters, UnitType.Millimeter,
                                                                      UnitType.Meter);
            configInfo.SpecimenInformations.Length = UnitUtils.Convert(DefaultLengthInMillimeters, UnitType.Millimeter,
                                                                       UnitType.Meter);
            configInfo.SpecimenInformations.Thickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);
            // A diameter of double.MaxValue gives the plate no finite curvature.
            configInfo.SpecimenInformations.OuterDiameter = double.MaxValue;
            configInfo.SpecimenInformations.Orientation = OrientationType.Axis;

            // The base settings are applied after the plate geometry, to the same
            // SpecimenInformations.
            base.SetSpecimenInformations(configInfo, specimen, velocities);
        }

        #endregion
    }
}
