/*
 * Runs a position through a linked chain of processors, which AddPositionProcessor builds in the
 * order they are added, and reports whether the point survived. ProcessPositions stamps the sound
 * path time into a request, marks it valid and starts the first processor. The processors pass the
 * request on through Next and may invalidate the point or stop the chain, and either one makes the
 * call return false. The Create helpers build a half-path distance filter and plate or pipe
 * offsetters from the beam legs, taking the first point of the first leg as the entry point.
 */
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Specimen;
using FoundationCLI.Geometry3D;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Minoza.BusinessCore.Volumetry
{
    /// <summary>
    /// Chain of responsability on Position processors. Each processor (may) do a transformation 
    /// on the position passed, updating the PositionProcessRequest. The processors may also change
    /// the state of the chain ex. mark a point has invalid ignoring subsequent processors.
    /// </summary>
    internal class PositionProcessors
    {
        public int? FirstValidPointIndex { get; set; }
        public int? LastValidPointIndex { get; set; }

        private PositionProcessor _firstPositionProcessor;
        /// <summary>
        /// Tail of the chain, kept so a new processor can be linked without walking from the head.
        /// </summary>
        private PositionProcessor _lastPositionProcessor;

        public void AddPositionProcessor(PositionProcessor generator)
        {
            if (_firstPositionProcessor == null)
            {
                _firstPositionProcessor = generator;
            }
            else
            {
                // The tail is set whenever the head is, so it is not null here.
                _lastPositionProcessor.Next = generator;
            }

            _lastPositionProcessor = generator;
        }

        public bool ProcessPositions(float soundPathTime, out Positions positions)
        {
            var request = new PositionProcessRequest()
            {
                Positions = new Positions()
            };

            return ProcessPositions(soundPathTime, ref request, out positions);
        }

        public bool ProcessPositions(float soundPathTime, ref PositionProcessRequest request,
            out Positions positions)
        {
            var position = request.Positions;
            position.SoundPathTime = soundPathTime;
            request.Positions = position;

            // Reset so that a request passed in by ref starts valid even if an earlier run
            // invalidated it.
            request.PointIsValid = true;

            // At least one processor must have been added, or the head is null here.
            _firstPositionProcessor.Process(ref request);

            if(request.PointIsValid == false || request.StopProcessing)
            {
                positions = default(Positions);
                return false;
            }
            else
            {
                positions = request.Positions;
                return true;
            }
        }

        public HalfPathDistanceFilter CreateSoundPathFilter(IReadOnlyList<LineSegment> legs,
            bool keepPointsOutsideSpecimen, int maximumLegQuantity)
        {
            var soundPathFilter = new HalfPathDistanceFilter();
            if (keepPointsOutsideSpecimen == false)
            {
                // A minimum of zero is set only when points outside the specimen are to be
                // dropped.
                soundPathFilter.MinimumValue = 0;
            }

            // int.MaxValue means no leg limit, so the maximum becomes float.MaxValue.
            if (maximumLegQuantity == int.MaxValue)
            {
                soundPathFilter.MaximumValue = float.MaxValue;
                soundPathFilter.StopOnMaximumReached = true;
                return soundPathFilter;
            }

            // Example: legs of 10, 12 and 15 with maximumLegQuantity 2 give a maximum of 22.
            var legsCount = Math.Min(legs.Count, maximumLegQuantity);
            double length = 0;
            for (int i = 0; i < legsCount; ++i)
            {
                var leg = legs[i];
                length += leg.Length;
            }
            soundPathFilter.MaximumValue = (float)length;
            soundPathFilter.StopOnMaximumReached = true;

            return soundPathFilter;
        }

        public AngleCorrectedSurfacePointOffsetter CreatePlatePointOffsetter(IReadOnlyList<LineSegment> legs, float skewAngle, Point wedgeFrontFaceOffset, bool offsetFromWedgeFrontFaceToEntryPoint)
        {
            if(offsetFromWedgeFrontFaceToEntryPoint)
            {
                // The offset is the negated Y distance between the entry point and the wedge front
                // face.
                return new AngleCorrectedSurfacePointOffsetter
                    (
                        -(float)Math.Abs(legs[0].FirstPoint.Y - wedgeFrontFaceOffset.Y)
                    );
            }
            
            // Otherwise the entry point's Y is used when AngleCorrector reports the skew as
            // index-axis oriented, and its X when it does not.
            if(AngleCorrector.IsProbeIndexAxisOriented(skewAngle) == false)
            {
                return new AngleCorrectedSurfacePointOffsetter((float)legs[0].FirstPoint.X);
            }
            
            return new AngleCorrectedSurfacePointOffsetter((float)legs[0].FirstPoint.Y);
        }

        public AngleCorrectedSurfacePointOffsetter CreatePipePointOffsetter(IReadOnlyList<LineSegment> legs, Minoza.BusinessCore.Specimen.Specimen specimen, Point wedgeFrontFaceOffset,
                                                                            bool offsetFromWedgeFrontFaceToEntryPoint)
        {
            if (offsetFromWedgeFrontFaceToEntryPoint == false)
            {
                return CreateOffsetterFromEntryPointToCenterLine(legs, specimen);
            }
            return CreateOffsetterFromWedgeFrontFaceToEntryPoint(legs, specimen, wedgeFrontFaceOffset);
        }

        private static AngleCorrectedSurfacePointOffsetter CreateOffsetterFromEntryPointToCenterLine(
            IReadOnlyList<LineSegment> legs, Specimen.Specimen specimen)
        {
            CylindricalSurface outerSurface = specimen.GetPipeOuterCylindricalSurface();
            Point center = outerSurface.Centroid;

            var pipeEntry = legs.First().FirstPoint;
            // Both vectors lie in the YZ plane: one runs from the pipe centre to the entry point,
            // the other from the centre to the origin.
            var originVector = new Vector(0,
                pipeEntry.Y - center.Y,
                pipeEntry.Z - center.Z);

            var toCenterVector = new Vector(0,
                -center.Y,
                -center.Z);

            var offsetAngle = originVector.AngleBetween(toCenterVector);
            // Angle times radius is the arc length on the outer surface; for example, 0.1 radians
            // on radius 100 gives 10.
            var offset = (offsetAngle.Radians * outerSurface.Radius);

            // The sign comes from the entry point's Y: a positive Y keeps the offset positive,
            // otherwise it is negated.
            if(pipeEntry.Y > 0)
            {
                return new AngleCorrectedSurfacePointOffsetter((float)offset);
            }

            return new AngleCorrectedSurfacePointOffsetter((float)-offset);
        }

        private static AngleCorrectedSurfacePointOffsetter CreateOffsetterFromWedgeFrontFaceToEntryPoint(IReadOnlyList<LineSegment> legs, Specimen.Specimen specimen, Point wedgeFrontFaceOffset)
        {
            CylindricalSurface outerSurface = specimen.GetPipeOuterCylindricalSurface();
            Point center = outerSurface.Centroid;

            var pipeEntry = legs.First().FirstPoint;
            var originVector = new Vector(0,
                pipeEntry.Y - center.Y,
                pipeEntry.Z - center.Z);

            // The wedge front face offset is first converted to a volumetric point so it can be
            // measured from the pipe centre like the entry point.
            var volumetricWedgeFrontFaceOffset = specimen.VolumetricPositionConverter.ConvertToVolumetricPoint(wedgeFrontFaceOffset);
            var targetVector = new Vector(0,
               volumetricWedgeFrontFaceOffset.Y - center.Y,
               volumetricWedgeFrontFaceOffset.Z - center.Z);

            var offsetAngle = originVector.AngleBetween(targetVector);
            // This arc length is always negated, unlike the centre-line case.
            var offset = - (offsetAngle.Radians * outerSurface.Radius);
            return new AngleCorrectedSurfacePointOffsetter((float)offset);
        }
    }

}
