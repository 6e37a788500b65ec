/*
 * A volume corrector that turns a null vector from the base calculation into an
 * InvalidOperationException. Callers of CalculateVectorToSample therefore never receive a null
 * sample position; a distance the legs cannot place stops processing instead.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Volumetry
{
    using FocalLaws;
    
    internal class AScanVolumeCorrector : VolumeCorrector
    {
        public AScanVolumeCorrector(IReadOnlyList<LineSegment> legs, float refractedAngle) : base(legs, refractedAngle) { }
        protected override Vector CalculateVectorToSample(float distance, out int legIndex)
        {
            var sample = base.CalculateVectorToSample(distance, out legIndex);
            if(ReferenceEquals(sample, null))
                throw new InvalidOperationException("Unable to calculate the volumetric positions for the received distance.");
            return sample;
        }

    }
}
