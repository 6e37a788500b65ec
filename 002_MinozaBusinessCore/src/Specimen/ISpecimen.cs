using System.Collections.Generic;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.Model.Data;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Nominal data structure that represents an instance of a specimen, ready to be configured
    /// </summary>
    public interface ISpecimen
    {
        /// <summary>
        /// Chooses which of Plate, Pipe or Bar GetPart returns.
        /// </summary>
        IChoiceValue<PartType> PartType { get; }

        IPlate Plate { get; }

        IPipe Pipe { get; }

        IBar Bar { get; }

        IMaterialClassBuilder MaterialClassBuilder { get; }

        bool HasWeld { get; }

        IVolumetricPositionConverter VolumetricPositionConverter { get; }

        /// <summary>
        /// Marks a plate used as the unrolled form of a pipe.
        /// </summary>
        bool IsPlateForPipe { get; set; }

        /// <summary>
        /// Create a new copy of this specimen instance, referencing the same material class instances
        /// </summary>
        ISpecimen Clone();

        /// <summary>
        /// The part object of the specimen, whether plate, pipe or bar
        /// </summary>
        IPart GetPart();

        /// <summary>
        /// Depth is given in meters as a float, while both points are doubles.
        /// </summary>
        double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters);

        /// <summary>
        /// The specimen part is a plate part
        /// </summary>
        bool IsPlate();

        /// <summary>
        /// The pipe part is axial
        /// </summary>
        bool IsAxial();

        /// <summary>
        /// The part is both a pipe and is axial
        /// </summary>
        bool IsAxialPipe();

        /// <summary>
        /// The part is both a bar and is axial
        /// </summary>
        bool IsAxialBar();

        /// <summary>
        /// The part is both a pipe and is circumferential
        /// </summary>
        bool IsCircumferentialCylinder();

        double GetOuterRadius();

        /// <summary>
        /// Nullable, so it can return no depth, unlike IPart.GetDepth.
        /// </summary>
        double? GetDepth();        

        /// <summary>
        /// Segment count sets how many legs are traced after reflections on the part walls.
        /// </summary>
        IReadOnlyList<LineSegment> CalculateBeamLegs(
            Point entryPoint, 
            double beamSkewAngleInRadians, 
            double refractionAngleInRadians,  
            uint segmentQuantity);

        #region Comparator

        bool IsPartTypeDifferent(ISpecimen specimen);

        bool IsVelocityDifferent(ISpecimen specimen);

        bool IsThicknessDifferent(ISpecimen specimen);

        bool IsPipeCurvedOnPrimaryAxis();

        bool IsPipeCurvedOnSecondaryAxis();

        #endregion

        #region Conversion methods

        /// <summary>
        /// Each origin offset is offered in several units; the degree and radian forms apply to
        /// curved parts.
        /// </summary>
        double GetOriginIndexOffsetInMillimeter();

        double GetOriginIndexOffsetInMeter();

        double GetOriginScanOffsetInMillimeter();

        double GetOriginScanOffsetInMeter();

        double GetOriginIndexOffsetInDegrees();

        double GetOriginIndexOffsetInRadians();

        double GetOriginScanOffsetInDegrees();

        double GetOriginScanOffsetInRadians();

        VolumePosition GetOriginOffsets3d();

        #endregion
    }
}
