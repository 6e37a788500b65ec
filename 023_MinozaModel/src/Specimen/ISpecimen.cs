using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents the 3D part on which the inspection is being performed.
    /// </summary>
    public interface ISpecimen
    {
        #region Events

        /// <summary>
        /// Event raised on specimen type change.
        /// </summary>
        event System.Action SpecimenTypeChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating the part type (plate/pipe/bar).
        /// </summary>
        IChoiceProperty<PartType> PartType { get; }

        /// <summary>
        /// Gets an enumeration indicating the specimen material mode (plastic/steel/aluminium/custom)
        /// </summary>
        IChoiceProperty<IMaterial> Material { get; }

        /// <summary>
        /// Gets the current material of the specimen.
        /// </summary>
        IMaterial CurrentMaterial { get; }

        /// <summary>
        /// Gets the plate data.
        /// </summary>
        IPlate Plate { get; }

        /// <summary>
        /// Gets the pipe data.
        /// </summary>
        IPipe Pipe { get; }

        /// <summary>
        /// Gets the bar data.
        /// </summary>
        IBar Bar { get; }

        /// <summary>
        /// Gets the 3D plate/pipe geometry.
        /// </summary>
        ITransformableSpecimenSolid Geometry { get; }

        /// <summary>
        /// Gets a value indicating the specimen weld.
        /// </summary>
        IWeld Weld { get; }

        /// <summary>
        /// Gets a value indicating wether the specimen has a weld or not.
        /// </summary>
        bool HasWeld { get; }

        /// <summary>
        /// Gets the 3D weld geometry.
        /// </summary>
        ITransformableWeldSolid WeldGeometry { get; }

        /// <summary>
        /// Gets a value indicating wether the specimen has a custom weld overlay, that is a weld overlay specified by the user via a dxf file, raw or from custom WeldLibrary.
        /// </summary>
        ICustomWeldOverlay CustomWeldOverlay { get; }

        /// <summary>
        /// Get a Boolean value indicating wether the specimen has a custom weld overlay.
        /// </summary>
        bool HasCustomWeldOverlay { get; }

        /// <summary>
        /// Gets a value indicating whether the current part type is a plate and is set in pipe mode.
        /// </summary>
        bool IsPlateForPipe { get; }

        /// <summary>
        /// Whether a pipe's curvature lies along the primary axis; the two flags describe the two
        /// axis choices for pipe geometry.
        /// </summary>
        bool IsPipeCurveOnPrimaryAxis { get; }

        /// <summary>
        /// Matching flag for curvature along the secondary axis.
        /// </summary>
        bool IsPipeCurveOnSecondaryAxis { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the part type, e.g. plate, pipe, bar.
        /// </summary>
        /// <param name="partType">Part type.</param>
        /// <param name="scanOrientation">Scan orientation.</param>
        /// <param name="hasWeld">Has weld.</param>
        /// <param name="hasCustomWeldOverlay">Has custom weld overlay.</param>
        void SetSpecimenType(PartType partType, ScanOrientation scanOrientation, bool hasWeld, bool hasCustomWeldOverlay);

        /// <summary>
        /// Determines if a part as axial or circumferential scan orientation
        /// </summary>
        /// <returns>True is axial, false is circumferential</returns>
        bool IsAxial();

        /// <summary>
        /// Returns specimen length value depending on current part type.
        /// </summary>
        /// <returns>Length value.</returns>
        double GetLength();

        /// <summary>
        /// Gets the specimen thickness.
        /// </summary>
        /// <returns>Thickness.</returns>
        double GetThickness();

        /// <summary>
        /// Gets the specimen pipe outside diameter (if pipe, else null).
        /// </summary>
        /// <returns>The pipe outside diameter</returns>
        double? GetOutsideDiameter();

        /// <summary>
        /// Gets the specimen pipe angular opening (if pipe, else 360 degrees).
        /// </summary>
        /// <returns>The pipe angular opening</returns>
        double GetAngularOpening();

        /// <summary>
        /// Gets the scan origin offset (if pipe, else 0.0).
        /// </summary>
        /// <returns>The index origin offset</returns>
        double GetOriginIndexOffset();

        /// <summary>
        /// Gets the index origin offset (if pipe, else 0.0).
        /// </summary>
        /// <returns>The origin offset</returns>
        double GetOriginScanOffset();

        /// <summary>
        /// Gets the index origin offset (if pipe, else 0.0).
        /// </summary>
        /// <returns>The index origin offset</returns>
        double GetOriginIndexOffsetInDegrees();

        /// <summary>
        /// Gets the index origin offset (if pipe, else 0.0).
        /// </summary>
        /// <returns>The index origin offset in radians</returns>
        double GetOriginIndexOffsetInRadians();

        /// <summary>
        /// Gets the scan origin offset (if pipe, else 0.0).
        /// </summary>
        /// <returns>The origin offset</returns>
        double GetOriginScanOffsetInDegrees();

        /// <summary>
        /// Gets the scan origin offset (if pipe, else 0.0).
        /// </summary>
        /// <returns>The origin offset in radians</returns>
        double GetOriginScanOffsetInRadians();

        /// <summary>
        /// Get the offsets for 3d points positioning.
        /// </summary>
        /// <returns>The offsets in 3D space.</returns>
        VolumePosition GetOriginOffsets3d();

        #endregion
    }
}
