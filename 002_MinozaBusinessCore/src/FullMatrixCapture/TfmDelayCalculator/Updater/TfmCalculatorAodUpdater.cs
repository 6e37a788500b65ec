/*
 * Fills the AOD variant of the delay-calculator parameters for non-plate parts, whose grids are
 * laid out as parallel index-depth grids. The parameters object is created lazily, and it is
 * either new, shared with another updater of the same type, or built from another updater's
 * parameters on first access. The delay update writes both the delay grid and a coarser gain-map
 * grid from the same zone extents. The aim update derives a small fixed grid from the specimen
 * thickness. The specimen step writes geometry, velocities, density and attenuation into the
 * setup, while plates are skipped by the delay and specimen steps and keep their earlier values.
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
using PartType = Minoza.Model.Specimen.PartType;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater
{
    internal class TfmCalculatorAodUpdater : TfmCalculatorUpdater
    {
        #region Constants

        /// <summary>
        /// Placeholder extents of 100000 mm, converted to 100 m before being written as the
        /// specimen width and length.
        /// </summary>
        private const double DefaultWidthInMillimeters = 100000.0;
        private const double DefaultLengthInMillimeters = 100000.0;

        #endregion

        #region Declarations

        /// <summary>
        /// Created on the first read of TfmCalculatorParameters or the first update; it may be the
        /// same Lazy instance as another updater's, in which case both read and write one
        /// parameters object.
        /// </summary>
        private readonly Lazy<TotalFocusingMethodCalculatorParametersAod> _parameters;

        #endregion

        #region TfmCalculatorUpdater overrides

        public override TfmCalculatorParametersBase TfmCalculatorParameters => _parameters.Value;

        #endregion

        #region Initialization

        internal TfmCalculatorAodUpdater()
        {
            LazyInitializeCalculatorParameter(out _parameters);
        }

        /// <summary>
        /// Switches the updater type while keeping state. A null source gives fresh parameters, a
        /// source of this same type shares its parameters, and any other source is converted.
        /// </summary>
        internal TfmCalculatorAodUpdater(ITfmCalculatorUpdater other)
        {
            if (other == null)
            {
                LazyInitializeCalculatorParameter(out _parameters);
                return;
            }

            if (other is TfmCalculatorAodUpdater parameters)
            {
                _parameters = parameters._parameters;
            }
            else
            {
                // The source's parameters are read only when this Lazy is first evaluated, so
                // changes made to the source before that point are carried over and later ones are
                // not.
                _parameters = new Lazy<TotalFocusingMethodCalculatorParametersAod>(() => {
                    return new TotalFocusingMethodCalculatorParametersAod(other.TfmCalculatorParameters);
                });
            }
        }

        #endregion

        #region Updaters

        public override void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset,
                                                            ISpecimen specimen,
                                                            ITotalFocusingMethodComputationZone computationZone)
        {
            // Plates leave both grids untouched; only other part types are mapped onto the
            // parallel zone.
            if (specimen.PartType.Value == PartType.Plate)
            {
                return;
            }

            ITfmZoneInfo coordinates = computationZone.GetParallelZoneRelativeToProbe(
                new NumericValueData<double>(indexOffset.Value, indexOffset.Resolution, indexOffset.Unit));

            GridInformationParallel gridinfo = _parameters.Value.ConcreteGridInfoForDelays;
            gridinfo.MinIndex = coordinates.IndexMinimum.Value;
            gridinfo.MaxIndex = coordinates.IndexMaximum.Value;
            gridinfo.ResolutionIndex = (uint)coordinates.IndexCount.Value;
            gridinfo.MinDepth = coordinates.DepthMinimum.Value;
            gridinfo.MaxDepth = coordinates.DepthMaximum.Value;
            gridinfo.ResolutionDepth = (uint)coordinates.DepthCount.Value;
            // The scan axis is collapsed to a single sample at 0, so the grid covers only index
            // and depth.
            gridinfo.ResolutionScan = 1;
            gridinfo.MaxScan = 0.0;
            gridinfo.MinScan = 0.0;

            GridInformationParallel gridinfoGainMap = _parameters.Value.ConcreteGridInfoForGainMap;
            gridinfoGainMap.MinIndex = coordinates.IndexMinimum.Value;
            gridinfoGainMap.MaxIndex = coordinates.IndexMaximum.Value;
            // The gain map samples at the inherited Resolution step instead of the zone's counts,
            // with at least 2 points per axis: a span of 2.5 steps gives ceil(2.5) = 3, and a zero
            // span gives 0, which is raised to 2.
            gridinfoGainMap.ResolutionIndex = Math.Max((uint)Math.Ceiling((coordinates.IndexMaximum.Value -
                                                                           coordinates.IndexMinimum.Value) / Resolution), 2);
            gridinfoGainMap.MinDepth = coordinates.DepthMinimum.Value;
            gridinfoGainMap.MaxDepth = coordinates.DepthMaximum.Value;
            gridinfoGainMap.ResolutionDepth = Math.Max((uint)Math.Ceiling((coordinates.DepthMaximum.Value -
                                                                           coordinates.DepthMinimum.Value) / Resolution), 2);
            gridinfoGainMap.MinScan = 0.0;
            gridinfoGainMap.MaxScan = 0.0;
            gridinfoGainMap.ResolutionScan = 1;
        }

        public override void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe)
        {
            GridInformationParallel gridinfo = _parameters.Value.ConcreteGridInfoForAim;
            TfmSetup configInfo = _parameters.Value.TfmSetup;
            // The thickness, in meters, sets the depth window of the aim grid below.
            double specimenThickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

            // Adapt aim calculation
            gridinfo.MinScan = 0;

            gridinfo.MinIndex = GetGridInfoMinIndex(configInfo);
            // Keeps the top of the window off the surface: a thickness of 10 mm gives 1 mm, while
            // 0.8 mm is not above the 1 mm threshold and gives half of it, 0.4 mm.
            gridinfo.MinDepth = specimenThickness > 1.0 * Millimeter ? 1.0 * Millimeter : specimenThickness / 2;

            gridinfo.MaxScan = 0;

            gridinfo.MaxIndex = GetGridInfoMaxIndex(gridinfo.MinIndex, configInfo);
            // Stops 0.2 mm short of the back wall, so a thickness of 10 mm gives 9.8 mm.
            gridinfo.MaxDepth = specimenThickness - 0.2 * Millimeter;

            gridinfo.ResolutionScan = 1;

            // A coarse, fixed 6 by 5 index-depth grid with one scan position, independent of the
            // zone used for the delays.
            gridinfo.ResolutionIndex = 6;
            gridinfo.ResolutionDepth = 5;
        }

        #endregion

        #region SetClassMembers

        /// <summary>
        /// Does not call the base implementation; geometry, velocities, density and attenuation are
        /// all written here directly.
        /// </summary>
        protected override void SetSpecimenInformations(TfmSetup configInfo, ISpecimen specimen,
                                                        IDictionary<WaveType, IVelocity> velocities)
        {
            PartType partType = specimen.PartType.Value;

            if (partType == PartType.Plate)
            {
                return;
            }            

            // Pipes and curved plates map to the calculator's pipe type; any other non-plate part
            // is sent as an axial plate.
            configInfo.SpecimenInformations.Type = partType == PartType.Pipe || partType == PartType.CurvedPlate
                                                       ? SpecimenType.Pipe
                                                       : SpecimenType.AxialPlate;

            configInfo.SpecimenInformations.Width = UnitUtils.Convert(DefaultWidthInMillimeters, UnitType.Millimeter,
                                                                      UnitType.Meter);
            configInfo.SpecimenInformations.Length = UnitUtils.Convert(DefaultLengthInMillimeters, UnitType.Millimeter,
                                                                       UnitType.Meter);
            configInfo.SpecimenInformations.Thickness = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);
            configInfo.SpecimenInformations.OuterDiameter = GetSpecimenOuterDiameter(specimen);
            configInfo.SpecimenInformations.Orientation = OrientationType.Circular;
            // The longitudinal velocity is required: a dictionary without that key throws
            // KeyNotFoundException, while a missing shear velocity below just yields 0.
            configInfo.SpecimenInformations.LongitudinalVelocity =
                velocities[WaveType.Longitudinal].TotalVelocity.Value;

            configInfo.SpecimenInformations.TransverseVelocity =
                velocities.TryGetValue(WaveType.Shear, out IVelocity velocity)
                    ? velocity.TotalVelocity.Value
                    : default;

            IMaterialClass material = specimen.GetPart().MaterialClass;
            configInfo.SpecimenInformations.Density = material.Density.Value;
            // An override set through the base class takes precedence over the material's own
            // coefficient, for each wave type independently.
            configInfo.SpecimenInformations.LongitudinalWaveAttenuationCoefficient =
                LongitudinalWaveAttenuationCoefficientOverride ?? material.LongitudinalWaveAttenuationCoefficient.Value;
            configInfo.SpecimenInformations.TransverseWaveAttenuationCoefficient =
                ShearWaveAttenuationCoefficientOverride ?? material.ShearWaveAttenuationCoefficient.Value;
        }

        #endregion

        #region Private routines

        /// <summary>
        /// Uses Lazy's default constructor, so the parameters come from the type's parameterless
        /// constructor on first access.
        /// </summary>
        private static void LazyInitializeCalculatorParameter(out Lazy<TotalFocusingMethodCalculatorParametersAod> parameters)
        {
            parameters = new Lazy<TotalFocusingMethodCalculatorParametersAod>();
        }

        #endregion
    }
}
