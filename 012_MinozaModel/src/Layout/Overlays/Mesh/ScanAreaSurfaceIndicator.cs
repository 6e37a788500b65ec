/*
 * Builds a mesh of the whole scan area for the scanning scene. Plates, and pipes or curved plates
 * flagged as plate-for-pipe, get a flat rectangular prism; other pipes and curved plates get a
 * cylindrical shell sector. Update clears the previous mesh, rebuilds it only when the scene,
 * specimen, data area and index span allow, takes the specimen geometry's transformation and
 * always raises Changed. Unlike the parameter indicator, it works in millimeters with fixed
 * thicknesses and applies no unit conversion. Binding triggers an immediate Update.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Specimen;

namespace Minoza.Model.Layout.Overlays.Mesh
{
    /// <summary>
    /// This class represent the surface indicator of the scan area in the object view / object tab of the acquisition mode.
    /// For plate shapes, it renders a parallelepiped represent the plane area of the scan area.
    /// For pipe shapes, it renders the cylindrical sector of the scan area in the inner surface of the part.
    /// </summary>
    internal sealed class ScanAreaSurfaceIndicator : IObjectMeshControl
    {
        /// <summary>
        /// Prism height in millimeters; the prism center is placed at 0.5, which is half of this
        /// value.
        /// </summary>
        internal const double RectangularThickness = 1;
        internal const double CurvedThickness = 2;
        
        private SceneType _sceneType;
        private IDataAreaWithPlayback _dataArea;
        private IInternalSpecimen _specimen;
        private Perspective _currentPerspective;
        
        public Color Color => UltrasoundColors.ScanAreaColor;
        public Color EdgesColor => UltrasoundColors.ScanAreaEdgesColor;

        public int RenderOrder => 0;

        public IMeshParameters MeshParameters { get; private set; }
        public TransformationMatrix TransformationMatrix { get; private set; }
        /// <summary>
        /// The mesh is built in specimen coordinates and always needs the model transformation,
        /// which Update takes from the specimen geometry.
        /// </summary>
        public bool NeedModelToRendererTransformation => true;

        public event Action Changed;

        public void BindToConfiguration(SceneType sceneType, IDataAreaWithPlayback dataArea,
            IInternalSpecimen specimen, Perspective perspective)
        {
            _sceneType = sceneType;
            _dataArea = dataArea;
            _specimen = specimen;
            _currentPerspective = perspective;
            Update();
        }
        
        public void UnbindFromConfiguration()
        {
            ResetMeshParameters();
            _specimen = null;
            _dataArea = null;
        }

        public void SetPerspective(Perspective perspective)
        {
            // A new perspective only triggers a rebuild; the mesh itself does not depend on the
            // stored perspective.
            if (_currentPerspective == perspective)
            {
                return;
            }
            _currentPerspective = perspective;
            Update();
        }

        public void Update()
        {
            // Clearing first leaves the mesh null whenever a condition fails, and Changed is
            // raised either way so listeners refresh.
            ResetMeshParameters();
            // This needs the scanning scene and an index span of at least 1; for example, index
            // 0..0.8 hides the overlay.
            if (_sceneType == SceneType.Scanning && _specimen != null && _dataArea != null && _dataArea.IndexEnd.Value - _dataArea.IndexStart.Value >= 1)
            {
                MeshParameters = GetMeshParameters();
                TransformationMatrix = _specimen.Geometry.TransformationMatrix.Value;
            }
            RaiseChangedEvent();
        }

        private SolidParameters GetMeshParameters()
        {
            // Part types other than plate, pipe and curved plate return null, so no mesh is drawn
            // for them.
            switch (_specimen.PartType.Value)
            {
                case PartType.Plate:
                    return new SolidParameters(GenerateRectangularPrism());
                case var part when part == PartType.Pipe || part == PartType.CurvedPlate:
                    return _specimen.IsPlateForPipe ? new SolidParameters(GenerateRectangularPrism()) : new SolidParameters(GenerateCurvedScanArea());
            }
            return null;
        }

        private Solid GenerateRectangularPrism()
        {
            var (scanStart, indexStart, scanEnd, indexEnd) = GetPatchLimitsInMillimeter();

            double scanLength = scanEnd - scanStart;
            double indexLength = indexEnd - indexStart;
            
            // The center lies at the middle of both ranges; for example, scan 10..50 and index
            // 0..100 give center (30, 50, 0.5) and a 40 by 100 footprint.
            return RectangularPrism.CreateAxisAlignedPrism(
                new Point(scanStart + scanLength / 2d, indexStart + indexLength / 2d, 0.5),
                scanLength,
                indexLength,
                RectangularThickness);
        }

        private (double ScanStart, double IndexStart, double ScanEnd, double IndexEnd) GetPatchLimitsInMillimeter()
        {
            // A vertical scan axis swaps the pairs, so the first coordinate always runs along the
            // horizontal axis.
            if (_dataArea.Patch.IsScanAxisHorizontal)
            {
                return _dataArea.GetPatchLimitsInMillimeter();
            }

            var (indexStart, scanStart, indexEnd, scanEnd) = _dataArea.GetPatchLimitsInMillimeter();
            return (scanStart, indexStart, scanEnd, indexEnd);
        }

        private Solid GenerateCurvedScanArea()
        {
            Minoza.BusinessCore.Specimen.ISpecimen businessSpecimen = _specimen.BusinessSpecimen.Value;
            bool isAxisOrthogonalToIndex = businessSpecimen.IsAxial();
            double outerRadius = businessSpecimen.Pipe.OuterRadius.Value;
            double indexOriginOffset = businessSpecimen.GetOriginIndexOffsetInMillimeter();
            double scanOriginOffset = businessSpecimen.GetOriginScanOffsetInMillimeter();

            var (originalScanStart, originalIndexStart, originalScanEnd, originalIndexEnd) =
                GetPatchLimitsInMillimeter();

            // The origin offsets move the patch limits into specimen coordinates before the shell
            // is built.
            double scanStart = originalScanStart + scanOriginOffset;
            double scanEnd = originalScanEnd + scanOriginOffset;
            double indexStart = originalIndexStart + indexOriginOffset;
            double indexEnd = originalIndexEnd + indexOriginOffset;

            // For an axial specimen the scan range gives the length along the pipe axis and the
            // index range gives the angle; otherwise the two roles swap.
            double indexScanOffset = isAxisOrthogonalToIndex ? scanStart : indexStart;
            double indexOffset = isAxisOrthogonalToIndex ? scanEnd : indexEnd;
            double scanScanOffset = isAxisOrthogonalToIndex ? indexStart : scanStart;
            double scanOffset = isAxisOrthogonalToIndex ? indexEnd : scanEnd;
            
            var (angleStart, angleEnd) = GeometryUtils.GetAngleRangeForPipeShape(outerRadius,
                isAxisOrthogonalToIndex, 
                scanScanOffset, 
                scanOffset);

            // The shell is CurvedThickness deep, running from outerRadius minus 2 to outerRadius,
            // along X for axial specimens and along Y otherwise.
            return GeometryUtils.GeneratePipeShape(
                isAxisOrthogonalToIndex ? new Vector(1, 0, 0) : new Vector(0, 1, 0),
                outerRadius - CurvedThickness, outerRadius,
                indexScanOffset, 
                indexOffset, 
                angleStart, 
                angleEnd
            );
        }
        
        private void ResetMeshParameters()
        {
            MeshParameters = null;
            TransformationMatrix = null;
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }
    }
}
