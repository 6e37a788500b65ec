/*
 * Describes a single phased-array wedge: identity strings, angle, dimensions, pocket depth,
 * velocity, an offset and a calibration profile. It also keeps nominal angle, tertiary offset,
 * height and length alongside the actual values, plus a wedge diameter. Part type and part
 * diameter are settable, and the shape comes with side, top and end contours.
 */
using System;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedge : IEquatable<IPhasedArrayWedge>
    {
        string Model { get; }

        string Serie { get; }

        string UserDefinedIdentifier { get; }

        double Angle { get; }

        double Height { get; }

        double Length { get; }

        double Width { get; }

        double PocketDepth { get; }

        double Velocity { get; }

        WedgePartType WedgePart { get; set;  }

        double PartDiameter { get; set; }

        IPhasedArrayWedgeOffset Offset { get; }

        IPhasedArrayWedgeCalibrationProfile CalibrationProfile { get; }

        bool IsProfiled { get; }

        double NominalAngle { get; }

        double NominalTertiaryOffset { get; }

        double NominalHeight { get; }

        double NominalLength { get; }

        double WedgeDiameter { get; }

        ITransformableSolid Shape { get; }

        ITransformableContour SideContour { get; }

        ITransformableContour TopContour { get; }

        ITransformableContour EndContour { get; }
    }
}
