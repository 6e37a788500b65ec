/*
 * Builds a thin red mesh that marks the currently selected scan-area limit, and shows it only in
 * the top perspective. Update maps the selection through the scan-axis orientation and reads the
 * patch limits in the display unit. It then places either a flat box on a plate or a curved band
 * on a pipe's outer surface at that limit. Every Update clears the mesh properties and always
 * raises Changed, so listeners see the overlay disappear when a condition fails. Binding only
 * stores inputs; nothing is drawn until Update runs after a selection change, a perspective change
 * or a call from the owning collection.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Specimen;

namespace Minoza.Model.Layout.Overlays.Mesh
{
    /// <summary>
    /// Class that creates the start/end indicator when one of the scan start/end or index start/end parameters is selected.
    /// For plate parts, it renders parallelepipeds over the specimen surface.
    /// For pipe parts, it renders the edge of the cylindrical surface of the specimen.
    /// The renders can be:
    /// - A vertical line at one end of the scan area.
    /// - A horizontal line at one end of the scan area.
    /// - A rectangular surface parallel to the plate surface.
    /// - An parallelepiped representing one of the parallel edges of a plate.
    /// - The cylindrical arc corresponding to one of the pipe edges at one end of the scan/index limits.
    /// </summary>
    internal sealed class ScanAreaParameterIndicator : SelectedParameterUpdater<SelectedScanAreaParameter>, IObjectMeshControl, IScanAreaParameterUpdater
    {
        /// <summary>
        /// Box thickness, multiplied by the unit conversion factor before use.
        /// </summary>
        private const double BoxThicknessInMillimeter = 1;

        /// <summary>
        /// Radial depth of the curved band, which is also its width along the trimmed range; it is
        /// scaled by the unit conversion factor.
        /// </summary>
        internal const double CurvedThicknessInMillimeter = 2;
        
        private Minoza.Model.Specimen.ISpecimen _specimen;

        private IDataAreaWithPlayback _dataArea;
        
        private double _unitConversionFactor;

        private Perspective _currentPerspective;
        
        public Color Color => UltrasoundColors.Red;

        public Color EdgesColor => UltrasoundColors.Red;

        /// <summary>
        /// Fixed render order value; the surface indicator uses 0.
        /// </summary>
        public int RenderOrder => 99;
        
        public IMeshParameters MeshParameters { get; private set; }
        public TransformationMatrix TransformationMatrix { get; private set; }
        public bool NeedModelToRendererTransformation { get; private set; }

        public event Action Changed;

        public void BindToConfiguration(Minoza.Model.Specimen.ISpecimen specimen, IDataAreaWithPlayback dataArea, UnitSystem unitSystem, Perspective perspective)
        {
            _specimen = specimen;
            _dataArea = dataArea;
            _currentPerspective = perspective;
            // The factor is 1 unless the unit system is imperial, and every length this class
            // computes is multiplied by it.
            SetUnitConversionFactor(unitSystem);
        }
        
        public void UnbindFromConfiguration()
        {
            ResetMeshConfig();
            // Resetting to 1 lets millimeter values pass through unchanged until the next bind.
            _unitConversionFactor = 1;
            _specimen = null;
            _dataArea = null;
        }
        
        public void SetPerspective(Perspective perspective)
        {
            // An unchanged perspective skips both the rebuild and the Changed event.
            if (_currentPerspective == perspective)
            {
                return;
            }
            _currentPerspective = perspective;
            Update();
        }

        public void Update()
        {
            // Clearing first means every exit path, including an unmet condition or a None
            // selection, leaves MeshParameters and TransformationMatrix null before Changed is
            // raised.
            ResetMeshConfig();
            // This needs the top perspective, a bound data area and an index span of at least 1 in
            // the data area's units; for example, IndexStart 0 and IndexEnd 0.5 show nothing.
            if (_currentPerspective == Perspective.Top && _dataArea != null && _dataArea.IndexEnd.Value - _dataArea.IndexStart.Value >= 1)
            {
                var (scanStart, indexStart, scanEnd, indexEnd) = GetPatchLimits();
                double indexLength = indexEnd - indexStart;
                double scanLength = scanEnd - scanStart;

                // Example with index 0..100 and scan 10..50: IndexStart gives a bar 100 long along
                // X, centered at index 50 and placed at scan 10. ScanEnd gives a bar 40 long along
                // Y, placed at index 100 and centered at scan 30.
                switch (GetScanAreaParameter())
                {
                    case SelectedScanAreaParameter.IndexStart:
                        ConfigureMesh(indexLength, new Vector(1, 0,0 ), indexStart + indexLength / 2d, scanStart);
                        break;
                    case SelectedScanAreaParameter.IndexEnd:
                        ConfigureMesh(indexLength, new Vector(1, 0,0 ), indexStart + indexLength / 2d, scanEnd);
                        break;
                    case SelectedScanAreaParameter.ScanStart:
                        ConfigureMesh(scanLength, new Vector(0, 1,0 ), indexStart, scanStart + scanLength / 2d);
                        break;
                    case SelectedScanAreaParameter.ScanEnd:
                        ConfigureMesh(scanLength, new Vector(0, 1,0 ), indexEnd, scanStart + scanLength / 2d);
                        break;
                }
            }
            RaiseChangedEvent();
        }

        protected override void OnSelectedParameterChanged()
        {
            Update();
        }

        private SelectedScanAreaParameter GetScanAreaParameter()
        {
            // With a horizontal scan axis the selection is used as it is. Otherwise scan and index
            // are swapped to match the swap in GetPatchLimits, and any other value yields None,
            // which matches no case in Update.
            if (_dataArea.Patch.IsScanAxisHorizontal)
            { 
                return CurrentSelectedParameter;
            }

            if (CurrentSelectedParameter == SelectedScanAreaParameter.IndexStart)
            {
                return SelectedScanAreaParameter.ScanStart;
            }
            if (CurrentSelectedParameter == SelectedScanAreaParameter.ScanStart)
            {
                return SelectedScanAreaParameter.IndexStart;
            }
            if (CurrentSelectedParameter == SelectedScanAreaParameter.IndexEnd)
            {
                return SelectedScanAreaParameter.ScanEnd;
            }
            if (CurrentSelectedParameter == SelectedScanAreaParameter.ScanEnd)
            {
                return SelectedScanAreaParameter.IndexEnd;
            }
            return SelectedScanAreaParameter.None;
        }

        private (double ScanStart, double IndexStart, double ScanEnd, double IndexEnd) GetPatchLimits()
        {
            
            // Limits arrive in millimeters and are scaled to the display unit; for a vertical scan
            // axis the scan and index pairs swap places.
            var limits = _dataArea.GetPatchLimitsInMillimeter();
            return
                _dataArea.Patch.IsScanAxisHorizontal
                    ? (
                        limits.ScanStart * _unitConversionFactor, 
                        limits.IndexStart * _unitConversionFactor,
                        limits.ScanEnd * _unitConversionFactor,
                        limits.IndexEnd * _unitConversionFactor)
                    : (
                        limits.IndexStart * _unitConversionFactor,
                        limits.ScanStart * _unitConversionFactor,
                        limits.IndexEnd * _unitConversionFactor,
                        limits.ScanEnd * _unitConversionFactor);
        }

        private void ConfigureMesh(double length, Vector orientation, double indexValue, double scanValue)
        {
            if (_specimen.PartType.Value == PartType.Plate)
            {
                ConfigurePlateMesh(length, orientation, indexValue, scanValue);
            }
            else
            {
                ConfigureCurvedMesh(orientation, indexValue, scanValue);
            }
        }

        private void ConfigurePlateMesh(double length, Vector orientation, double indexValue, double scanValue)
        {
            double thickness = BoxThicknessInMillimeter * _unitConversionFactor;
            MeshParameters = GetBoxParameters(length, orientation, thickness);
            // X carries the index position and Z the scan position, and the Y offset moves the box
            // down by half its thickness.
            TransformationMatrix = TransformationMatrix.CreateTranslation(new Vector(indexValue, -thickness / 2.0, scanValue));
            NeedModelToRendererTransformation = false;
        }

        private static BoxParameters GetBoxParameters(double length, Vector orientation, double thickness)
        {
            // Each dimension is at least the thickness, and the constructor receives X, then Z,
            // then Y. Example: length 200, orientation (1,0,0) and thickness 1 give 200, 1, 1,
            // while orientation (0,1,0) gives 1, 1, 200.
            return new BoxParameters(
                (float)Math.Max(thickness, length * orientation.X),
                (float)Math.Max(thickness, length * orientation.Z),
                (float)Math.Max(thickness, length * orientation.Y)
            );
        }

        private void ConfigureCurvedMesh(Vector orientation, double indexValue, double scanValue)
        {
            // The solid is built in specimen coordinates, so the matrix is left as a new default
            // and the renderer is asked to apply the model transformation.
            MeshParameters = new SolidParameters(GenerateCurvedSolid(orientation, indexValue, scanValue));
            TransformationMatrix = new TransformationMatrix();
            NeedModelToRendererTransformation = true;
        }

        private (double scanEnd, double indexEnd) GetAreaLimits()
        {
            // This uses the same swap rule as GetPatchLimits, but reads the data area's own end
            // values instead of the patch limits.
            return
                _dataArea.Patch.IsScanAxisHorizontal
                    ? (
                        _dataArea.ScanEnd.Value * _unitConversionFactor,
                        _dataArea.IndexEnd.Value * _unitConversionFactor)
                    : (
                        _dataArea.IndexEnd.Value * _unitConversionFactor,
                        _dataArea.ScanEnd.Value * _unitConversionFactor);
        }

        private Solid GenerateCurvedSolid(Vector axisOrientation, double indexValue, double scanValue)
        {
            // True for the orientation (1,0,0) that Update passes in the IndexStart and IndexEnd
            // cases.
            bool isScanDirection = Comparison.AreApproximatelyEqual(axisOrientation.X, 1);

            var (scanEnd, indexEnd) = GetAreaLimits();
            // When the passed position does not approximately equal the end value from
            // GetAreaLimits, the band is placed at the start of the range.
            bool isEndDirection = isScanDirection ? Comparison.AreApproximatelyEqual(scanValue, scanEnd) : Comparison.AreApproximatelyEqual(indexValue, indexEnd);

            bool isAxisOrthogonalToIndex = _specimen.IsAxial();
            double outerRadius = _specimen.Pipe.OuterDiameter.Value / 2;
            double indexOriginOffset = _specimen.GetOriginIndexOffset();
            double scanOriginOffset = _specimen.GetOriginScanOffset();
            
            // These limits are in display units, and the specimen origin offsets are added below
            // to place the band in specimen coordinates.
            var (originalScanStart, originalIndexStart, originalScanEnd, originalIndexEnd) =
                GetPatchLimits();

            double scanStart, scanEnd2, indexStart, indexEnd2;

            double thickness = CurvedThicknessInMillimeter * _unitConversionFactor;
            // For an axial specimen the ranges keep their roles and one of them is trimmed to a
            // band of the given thickness at the selected end. Example: scan 10..50 with thickness
            // 2 becomes 48..50 at the end or 10..12 at the start.
            if (isAxisOrthogonalToIndex)
            {
                scanStart = originalScanStart + scanOriginOffset;
                scanEnd2 = originalScanEnd + scanOriginOffset;
                indexStart = originalIndexStart + indexOriginOffset;
                indexEnd2 = originalIndexEnd + indexOriginOffset;
                
                if (isScanDirection)
                {
                    if (isEndDirection)
                    {
                        scanStart = scanEnd2 - thickness;
                    }
                    else
                    {
                        scanEnd2 = scanStart + thickness;
                    }
                }
                else
                {
                    if (isEndDirection)
                    {
                        indexStart = indexEnd2 - thickness;
                    }
                    else
                    {
                        indexEnd2 = indexStart + thickness;
                    }
                }
            }
            else
            {
                // Otherwise the scan and index ranges exchange roles, so the trim for a given
                // direction falls on the other variable.
                scanStart = originalIndexStart + indexOriginOffset;
                scanEnd2 = originalIndexEnd + indexOriginOffset;
                indexStart = originalScanStart + scanOriginOffset;
                indexEnd2 = originalScanEnd + scanOriginOffset;
                
                if (isScanDirection)
                {
                    if (isEndDirection)
                    {
                        indexStart = indexEnd2 - thickness;
                    }
                    else
                    {
                        indexEnd2 = indexStart + thickness;
                    }
                }
                else
                {
                    if (isEndDirection)
                    {
                        scanStart = scanEnd2 - thickness;
                    }
                    else
                    {
                        scanEnd2 = scanStart + thickness;
                    }
                }
            }

            // After trimming, the index range sets the arc's angular span around the pipe.
            var (angleStart, angleEnd) = GeometryUtils.GetAngleRangeForPipeShape(outerRadius,
                isAxisOrthogonalToIndex, 
                indexStart, 
                indexEnd2);

            // The band runs from outerRadius minus the thickness out to outerRadius, along X for
            // axial specimens and along Y otherwise.
            return GeometryUtils.GeneratePipeShape(
                isAxisOrthogonalToIndex ? new Vector(1, 0, 0) : new Vector(0, 1, 0),
                outerRadius - thickness, outerRadius,
                scanStart, 
                scanEnd2, 
                angleStart, 
                angleEnd
            );
        }

        private void ResetMeshConfig()
        {
            MeshParameters = null;
            TransformationMatrix = null;
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }
        
        private void SetUnitConversionFactor(UnitSystem unitSystem)
        {
            // Imperial converts millimeters to inches; every other unit system keeps millimeters
            // with a factor of 1.
            _unitConversionFactor = unitSystem == UnitSystem.Imperial ? UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Inch) : 1;
        }
    }
}
