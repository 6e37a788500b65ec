using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Data;
using System;
using System.Collections.Generic;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Layout.Controls;

namespace Minoza.Model.Display
{
    /// <summary>
    /// Ray tracing, focal points and the reference beam for phased array and conventional beams.
    /// </summary>
    public interface IPhasedArrayConventionalVisualization
    {
        /// <summary>
        /// Fires when BeamsRayTracing changes; reread the list when it does.
        /// </summary>
        event Action BeamsRayTracingChanged;

        event Action FocalPointsChanged;

        /// <summary>
        /// BeamRayTracing colection from the leftmost to the rightmost beam of line            /// </summary>
        IReadOnlyList<IBeamRayTracing> BeamsRayTracing { get; }

        /// <summary>
        /// List of focal points (one per group).
        /// </summary>
        IReadOnlyList<VolumePosition> FocalPoints { get; }

        /// <summary>
        /// TOFD-specific visualization; check IsActive before using it.
        /// </summary>
        ITimeOfFlightDiffractionVisualization TimeOfFlightDiffraction { get; }

        /// <summary>
        /// The beam used as reference.
        /// </summary>
        IThreeDimensionalSegment ReferenceBeam { get; }
    }
}
