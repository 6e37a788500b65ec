/*
 * Describes a conventional wedge: identification, two angles, dimensions and inset, delay, wave
 * type and velocity, an offset triple, a centered-at-zero flag, and solid and contour geometry.
 */
using System;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalWedge : IEquatable<IConventionalWedge>
    {
        string Model { get; }
        string Serie { get; }
        string UserDefinedIdentifier { get; }
        /// <summary>
        /// Angle and WedgeAngle are separate members, mirrored one-to-one by the builder's Angle
        /// and WedgeAngle values.
        /// </summary>
        double Angle { get; }
        double WedgeAngle { get; }
        double Length { get; }
        double Width { get; }
        double Height { get; }
        double Inset { get; }
        double Delay { get; }
        WaveType WaveType { get; }
        double Velocity { get; }
        bool IsCenteredAtZero { get; }
        IConventionalWedgeOffset Offset { get; }
        ITransformableSolid Shape { get; }
        ITransformableContour SideContour { get; }
        ITransformableContour TopContour { get; }
        ITransformableContour EndContour { get; }
        bool IsUnknown();
    }
}
