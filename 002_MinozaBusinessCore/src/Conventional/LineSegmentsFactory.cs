/*
 * Builds beam-leg line segments inside a specimen, starting from a beam positioning. The specimen
 * and the beam positioning factory come from getters invoked on each call, so the instances
 * current at call time are used. The beam's entry point comes from `BeamLegsGenerator`, and angles
 * are converted from radians to degrees before `CalculateBeamLegs`, with legs limited either by a
 * segment count or by a half path length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Conventional
{
    internal class LineSegmentsFactory : ILineSegmentsFactory
    {
        private readonly Func<Specimen.Specimen> _specimenGetter;
        private readonly Func<IBeamPositioningFactory> _beamPositioningFactoryGetter;

        public LineSegmentsFactory(Func<Specimen.Specimen> specimenGetter,
                                   Func<IBeamPositioningFactory> beamPositioningFactoryGetter)
        {
            _specimenGetter = specimenGetter;
            _beamPositioningFactoryGetter = beamPositioningFactoryGetter;
        }

        /// <summary>
        /// Limits legs by count, with skew fixed at 0. The refracted angle is converted from
        /// radians, for example π/4 becoming 45 degrees.
        /// </summary>
        internal IReadOnlyList<LineSegment> GetSegmentsFromBeamPositioning(IBeamPositioning beamPositioning, uint segmentQuantity)
        {
            var specimen = _specimenGetter();
            var entryPoint = BeamLegsGenerator.GetEntryPoint(beamPositioning, specimen);
            var refractedAngle = new UnitConverter<double>(UnitType.Radian, UnitType.Degree).Convert(beamPositioning.RefractedAngle);

            return specimen.CalculateBeamLegs(entryPoint, 0d, refractedAngle, segmentQuantity);
        }

        /// <summary>
        /// Limits legs by total half path length in metres instead of a count, again with zero
        /// skew; the trailing `0u` is passed as given.
        /// </summary>
        internal IReadOnlyList<LineSegment> GetSegmentsFromBeamPositioning(IBeamPositioning beamPositioning, double totalLegsHalfPathLengthInMeters)
        {
            var specimen = _specimenGetter();
            var entryPoint = BeamLegsGenerator.GetEntryPoint(beamPositioning, specimen);
            var refractedAngle = new UnitConverter<double>(UnitType.Radian, UnitType.Degree).Convert(beamPositioning.RefractedAngle);

            return specimen.CalculateBeamLegs(entryPoint, 0d, refractedAngle, totalLegsHalfPathLengthInMeters, 0u);
        }

        /// <summary>
        /// Uses the specimen argument rather than the getter. The raw wedge angle and primary
        /// offset build the beam positioning, while the wedge angle converted from radians is the
        /// angle passed to `CalculateBeamLegs`. One leg is requested and the first is returned, so
        /// the probe must have a wedge.
        /// </summary>
        public LineSegment GetFirstSegment(IProbePositioning probePositioning,
                                           IConventionalProbe conventionalProbe,
                                           ISpecimen specimen,
                                           ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            var converter = new UnitConverter<double>(UnitType.Radian, UnitType.Degree);
            var beamPositioning = GetBeamPositioning(probePositioning, conventionalProbe.Wedge.Angle, conventionalProbe.Wedge.Offset.Primary, setupChangedEventRaiser);
            var entryPoint = BeamLegsGenerator.GetEntryPoint(beamPositioning, specimen); 
            
            return specimen.CalculateBeamLegs(
                entryPoint, 
                converter.Convert(beamPositioning.SkewRelativeToMechanical), 
                converter.Convert(conventionalProbe.Wedge.Angle), 
                1u).First();
        }

        /// <summary>
        /// Calls the current factory each time, with 0 as the third argument.
        /// </summary>
        private BeamPositioningConventional GetBeamPositioning(IProbePositioning probePositioning,
                                                               double beamRefractedAngleInDegree,
                                                               double wedgeReferencePointInMeter,
                                                               ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            return _beamPositioningFactoryGetter().CreateConventionalBeamPositioning(probePositioning,
                                                                                             beamRefractedAngleInDegree,
                                                                                             0d,
                                                                                             wedgeReferencePointInMeter,
                                                                                             setupChangedEventRaiser);
        }
    }
}
