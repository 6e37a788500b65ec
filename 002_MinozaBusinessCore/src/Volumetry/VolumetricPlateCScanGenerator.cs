/*
 * Builds the processor chain for a plate according to the correction type and picks how an axis is
 * mapped into corrected units. AddGenerators adds stages cumulatively and relies on the declared
 * order of UltrasoundPositionCorrectionType: no correction up to SoundPathTime, then sound path
 * correction and filtering, then angle correction with a surface offset, then volume correction.
 * SetAxisConverter runs after it and chooses a lambda that maps the source axis start and end
 * through the stage matching CorrectionType. The lambdas read the generator fields only when
 * UpdateAxis calls them.
 */
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Specimen;
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;
using System;

namespace Minoza.BusinessCore.Volumetry
{
    internal sealed class VolumetricPlateCScanGenerator : VolumetricCScanDataGenerator
    {
        /// <summary>
        /// A stage field is set only when the correction type reaches that stage and stays null
        /// otherwise; the axis converters read these fields.
        /// </summary>
        private SoundPathCorrector  _soundPathGenerator;
        private AngleCorrector  _angleGenerator;
        private VolumeCorrector _volumeGenerator;

        private AxisConverter _axisConverter;

        public VolumetricPlateCScanGenerator(double refractedAngle, double skewAngle, IReadOnlyList<LineSegment> legs,
                                             Velocities velocities, double beamAndWedgeDelay, Point wedgeFrontFaceOffset,
                                             bool offsetFromWedgeFrontFaceToEntryPoint,
                                             UltrasoundPositionCorrectionType correctionType = UltrasoundPositionCorrectionType.VolumeScan)
            :  base(correctionType)
            
        {
            // Velocities, delay and angles are narrowed to float for the processors.
            AddGenerators((float)velocities.Wedge, (float)velocities.Specimen, (float)beamAndWedgeDelay, legs, (float)refractedAngle,(float)skewAngle, wedgeFrontFaceOffset, offsetFromWedgeFrontFaceToEntryPoint, correctionType);
            SetAxisConverter();
        }

        public void UpdateAxis(IAxis sourceAxis, BaseUtil.Net.Data.DiscreteAxis destinationAxis)
        {
            _axisConverter(sourceAxis, destinationAxis);
        }

        private void AddGenerators(float wedgeVeloctiy, float specimenVelocity, float beamAndWedgeDelay,
            IReadOnlyList<LineSegment> beamLegs,
            float refractedAngle, float skewAngle, Point wedgeFrontFaceOffset,
            bool offsetFromWedgeFrontFaceToEntryPoint, UltrasoundPositionCorrectionType correctionType)
        {
            if (correctionType <= UltrasoundPositionCorrectionType.SoundPathTime)
            {
                // A NullGenerator alone is added, so the chain still has a head processor.
                AddPositionProcessor(new NullGenerator());
                return;
            }

            _soundPathGenerator = new SoundPathCorrector(beamAndWedgeDelay, wedgeVeloctiy, specimenVelocity);
            AddPositionProcessor(_soundPathGenerator);

            // Points outside the specimen are kept and every leg counts, so the filter's maximum
            // is the total length of all legs.
            var soundPathFilter = CreateSoundPathFilter(beamLegs, true, beamLegs.Count);
            AddPositionProcessor(soundPathFilter);

            // HalfPathDistance and below stop after the filter, so _angleGenerator stays null.
            if (correctionType <= UltrasoundPositionCorrectionType.HalfPathDistance)
            {
                return;
            }

            _angleGenerator = new AngleCorrector(refractedAngle, skewAngle, offsetFromWedgeFrontFaceToEntryPoint);
            AddPositionProcessor(_angleGenerator);
 
            // Added right after the angle corrector, so it runs after it in the chain.
            var platePointOffsetter = CreatePlatePointOffsetter(beamLegs, skewAngle, wedgeFrontFaceOffset, offsetFromWedgeFrontFaceToEntryPoint);
            AddPositionProcessor(platePointOffsetter);

            if (correctionType <= UltrasoundPositionCorrectionType.AngleCorrectedSurface)
            {
                return;
            }

            // VolumeCorrector gets the legs and refracted angle and is added last.
            _volumeGenerator = new VolumeCorrector(beamLegs, refractedAngle);
            AddPositionProcessor(_volumeGenerator);
        }

        private void SetAxisConverter()
        {
            switch (CorrectionType)
            {
                case UltrasoundPositionCorrectionType.None:
                case UltrasoundPositionCorrectionType.SoundPathTime:
                    // Without correction the destination takes the source start and end unchanged.
                    _axisConverter = (source, destination) =>
                    {
                        destination.ResizeEnd(source.Start, source.End);
                    };
                    break;
                case UltrasoundPositionCorrectionType.HalfPathDistance:
                    _axisConverter = (source, destination) =>
                    {
                        // Each end is converted from element time to half-path distance.
                        destination.ResizeEnd(_soundPathGenerator.CalculateHalfPathDistanceFromElementTime(source.Start),
                            _soundPathGenerator.CalculateHalfPathDistanceFromElementTime(source.End));
                    };
                    break;
                case UltrasoundPositionCorrectionType.AngleCorrectedDepth:
                    _axisConverter = (source, destination) =>
                    {
                        // Both ends are mapped through the angle corrector, which AddGenerators
                        // must have created for this correction type.
                        destination.ResizeEnd(_angleGenerator.CalculateDepth(source.Start), _angleGenerator.CalculateDepth(source.End));
                    };
                    break;
                case UltrasoundPositionCorrectionType.AngleCorrectedSurface:
                    _axisConverter = (source, destination) =>
                    {
                        destination.ResizeEnd(_angleGenerator.CalculateSurface(source.Start), _angleGenerator.CalculateSurface(source.End));
                    };
                    break;
                case UltrasoundPositionCorrectionType.VolumeDepth:
                    _axisConverter = (source, destination) =>
                    {
                        // The volume cases compute 3D positions for both ends and keep one
                        // coordinate: X for depth, Y for scan, Z for index.
                        float x1, y1, z1;
                        _volumeGenerator.CalculatePositions(source.Start, out x1, out y1, out z1);
                        float x2, y2, z2;
                        _volumeGenerator.CalculatePositions(source.End, out x2, out y2, out z2);
                        // Example: x1 of 30 and x2 of 10 resize the axis to 10 to 30, because the
                        // helper orders the two values.
                        ResizeStartEndChoosingValues(destination, x1, x2);
                    };
                    break;
                case UltrasoundPositionCorrectionType.VolumeScan:
                    _axisConverter = (source, destination) =>
                    {
                        float x1, y1, z1;
                        _volumeGenerator.CalculatePositions(source.Start, out x1, out y1, out z1);
                        float x2, y2, z2;
                        _volumeGenerator.CalculatePositions(source.End, out x2, out y2, out z2);
                        ResizeStartEndChoosingValues(destination, y1, y2);
                    };
                    break;
                case UltrasoundPositionCorrectionType.VolumeIndex:
                    _axisConverter = (source, destination) =>
                    {
                        float x1, y1, z1;
                        _volumeGenerator.CalculatePositions(source.Start, out x1, out y1, out z1);
                        float x2, y2, z2;
                        _volumeGenerator.CalculatePositions(source.End, out x2, out y2, out z2);
                        ResizeStartEndChoosingValues(destination, z1, z2);
                    };
                    break;
                default:
                    // Any other correction type fails here, during construction.
                    throw new NotSupportedException("Unsupported UltrasoundCorrectionType");
            }
        }

        private static void ResizeStartEndChoosingValues(BaseUtil.Net.Data.DiscreteAxis axis, double value1, double value2)
        {
            // Sorting the two values keeps the destination's start below its end, whatever order
            // the mapping produced.
            var min = Math.Min(value1, value2);
            var max = Math.Max(value1, value2);
            axis.ResizeEnd(min, max);
        }

        /// <summary>
        /// Signature of the converters chosen in SetAxisConverter and called by UpdateAxis.
        /// </summary>
        internal delegate void AxisConverter(IAxis source, BaseUtil.Net.Data.DiscreteAxis destination);
    }
}
