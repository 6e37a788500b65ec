using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using System;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Weld overlay built from a DXF drawing, which the user can place with translation, rotation,
    /// scale and flips on top of the specimen.
    /// </summary>
    public interface ICustomWeldOverlay
    {
        /// <summary>
        /// Raised when the overlay geometry or its transform changes, so views can redraw.
        /// </summary>
        event EventHandler ValueChanged;

        /// <summary>
        /// Overlay outline segments taken from the DXF file, before TransformationMatrix is
        /// applied.
        /// </summary>
        IObservableReadOnlyList<ISegment> Segments { get; }

        /// <summary>
        /// Transform built from TranslateX, TranslateY, RotationAngle, Scale and the flips.
        /// </summary>
        IValueProperty<TransformationMatrix> TransformationMatrix { get; }

        /// <summary>
        /// The thickness of the specimen that will be used to determine the z dimension in 3d.
        /// </summary>
        double SpecimenThickness { get; }

        INumericProperty<double> Width { get; }
        INumericProperty<double> Thickness { get; }
        INumericProperty<double> TranslateX { get; }
        INumericProperty<double> TranslateY { get; }
        INumericProperty<double> RotationAngle { get; }
        INumericProperty<double> Scale { get; }
        /// <summary>
        /// False when no valid overlay is loaded; check it before drawing Segments.
        /// </summary>
        IValueProperty<bool> IsValid { get; }

        /// <summary>
        /// The switch that decide to use or not the custom overlay (WeldOverlay engine).
        /// </summary>
        IValueProperty<bool> UseCustomOverlayAutoZoom { get; }

        /// <summary>
        /// Raw dxf byte arrays
        /// </summary>
        byte[] DxfFile { get; set; }

        /// <summary>
        /// Dxf custom filename.
        /// </summary>
        string CustomOverlayFileName { get; set; }

        /// <summary>
        /// Tries to build a <see cref="IWeld"/> from a given DXF filepath.
        /// If the DXF file cannot be read or contains invalid or unsupported geometric entities, the method returns DxfResut.InValid.
        /// If the DXF file contains valid data, but the <see cref="IWeld"/> cannot be built, it returns DxfResult.NotSupported.
        /// If everything went right, it returns DxfResult.Valid. 
        /// </summary>
        /// <param name="dxfFilename"> Dxf filename </param>
        /// <returns> Dxf result </returns>
        DxfResult TryBuildFromDxfFile(string dxfFilename);

        /// <summary>
        /// The flips mirror the overlay through its transform; the segments from the DXF file stay
        /// as loaded.
        /// </summary>
        void FlipHorizontal();
        void FlipVertical();

        /// <summary>
        /// ResetTransform clears only the placement; ResetOverlay also drops the loaded overlay.
        /// </summary>
        void ResetTransform();
        void ResetOverlay();
    }
}
