using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Specimen;

namespace Minoza.Model.Layout.Overlays.Mesh
{
    /// <summary>
    /// Provides 3D overlay boxes that highlight the currently selected specimen dimension.
    /// </summary>
    internal sealed class SpecimenDimensionIndicator : SelectedParameterUpdater<SelectedSpecimenParameter>, IObjectMeshControl, ISpecimenParameterUpdater
    {
        /// <summary>
        /// Opening angle in degrees, used for tubes instead of Pipe.AngularOpening. The conversion
        /// to radians halves it, so 60 gives π/6 ≈ 0.524.
        /// </summary>
        private const double CurvedPlateAngularOpening = 60;
        /// <summary>
        /// Minimum box extent on every axis, scaled by the unit factor so a thin or zero dimension
        /// still draws a 1.5-unit box.
        /// </summary>
        private const double SegmentWidth = 1.5;
        private ISpecimen _specimen;
        private double _unitConversionFactor;
        private Perspective _currentPerspective;

        public FoundationCLI.Geometry3D.IMeshParameters MeshParameters { get; private set; }

        public Color Color => UltrasoundColors.Red;

        public Color EdgesColor => UltrasoundColors.Red;

        public int RenderOrder => 99;

        public FoundationCLI.Geometry3D.TransformationMatrix TransformationMatrix { get; private set; }

        public bool NeedModelToRendererTransformation => false;

        public event Action Changed;

        public void BindToConfiguration(ISpecimen specimen, UnitSystem unitSystem, Perspective perspective)
        {
            // Binding does not rebuild the box or raise Changed; Update must be called afterwards.
            _specimen = specimen;
            _currentPerspective = perspective;
            SetUnitConversionFactor(unitSystem);
        }

        public void UnbindFromConfiguration()
        {
            // Clears the box and the unit factor without raising Changed.
            ResetMeshParameters();
            _unitConversionFactor = 1;
            _specimen = null;
        }

        public void SetPerspective(Perspective perspective)
        {
            // An unchanged perspective skips both the rebuild and the Changed event.
            if (_currentPerspective == perspective) return;
            _currentPerspective = perspective;
            Update();
        }

        public void Update()
        {
            // Cleared first so that every early return below leaves a null mesh and transform.
            ResetMeshParameters();

            // A box is only built in the global perspective and while a specimen is bound.
            if (_currentPerspective != Perspective.ThreeDimensional || _specimen == null)
            {
                RaiseChangedEvent();
                return;
            }

            bool welded = _specimen.HasWeld;
            PartType partType = _specimen.PartType.Value;
            bool isCurved = partType is PartType.Pipe or PartType.CurvedPlate;
            FoundationCLI.Geometry3D.Vector orientation;
            double dimension;

            switch (CurrentSelectedParameter)
            {
                case SelectedSpecimenParameter.Length:
                    dimension = _specimen.GetLength();
                    bool isAxial = _specimen.IsAxial();

                    // Curved parts that are not axial measure length along X; every other case
                    // uses Y.
                    orientation = isCurved && !isAxial ? new(1, 0, 0) : new(0, 1, 0);
                    double healthyLength = _specimen.Plate.Width.Value;
                    double lengthOffset = GetLengthOffset(partType, isAxial, dimension, welded);

                    // Flat parts are moved a plate width along X, or half of it when welded.
                    // Curved parts pass 0 and are placed by the arc placement instead.
                    TransformationMatrix = isCurved ? GetMeshTransform(lengthOffset, orientation, 0, orientation, true) : GetMeshTransform(lengthOffset, orientation, welded ? healthyLength / 2 : healthyLength, new(1, 0, 0));
                    break;
                case SelectedSpecimenParameter.Width:
                    dimension = _specimen.Plate.Width.Value;
                    orientation = new(1, 0, 0);
                    double widthOffset = GetWidthOffset(partType, dimension, welded);

                    TransformationMatrix = GetMeshTransform(widthOffset, orientation, _specimen.Plate.Length.Value, new(0, 1, 0));
                    break;
                case SelectedSpecimenParameter.Thickness:
                    dimension = _specimen.GetThickness();
                    orientation = new(0, 0, 1);

                    // Only pipes take the curved placement here; tubes and plates use a straight
                    // offset along X.
                    if (partType == PartType.Pipe)
                    {
                        double pipeLength = _specimen.GetLength();
                        // The box is centred on the wall (-dimension / 2). Non-axial pipes are
                        // also moved along X by the pipe length, or half of it when welded.
                        TransformationMatrix = _specimen.IsAxial() ? GetMeshTransform(-dimension / 2, orientation, 0, new(0, 1, 0), true) : GetMeshTransform(-dimension / 2, orientation, _specimen.HasWeld ? pipeLength / 2 : pipeLength, new(1, 0, 0), true);
                    }
                    else
                    {
                        TransformationMatrix = GetMeshTransform(-dimension / 2, orientation, GetThicknessAxisOffset(_specimen), new(1, 0, 0));
                    }

                    break;
                // For an unknown selection, Changed still fires with the mesh left null.
                default:
                    RaiseChangedEvent();
                    return;
            }

            MeshParameters = GetMeshParameters(dimension, orientation);
            RaiseChangedEvent();
        }

        protected override void OnSelectedParameterChanged() => Update();

        /// <summary>
        /// Welded plates centre the box at 0; otherwise the offset is half the dimension, e.g.
        /// width 40 gives 20.
        /// </summary>
        private static double GetWidthOffset(PartType partType, double dimension, bool hasWeld) =>
            partType is PartType.Plate && hasWeld ? 0 : dimension / 2;

        /// <summary>
        /// Welded, non-axial tubes and pipes centre at 0; every other case uses half the dimension.
        /// </summary>
        private static double GetLengthOffset(PartType partType, bool isAxial, double dimension, bool hasWeld) =>
            partType is PartType.CurvedPlate or PartType.Pipe && hasWeld && !isAxial ? 0 : dimension / 2;

        private static double GetThicknessAxisOffset(ISpecimen specimen)
        {
            // Tubes use the pipe length and other parts the plate width; a weld halves it, e.g. 80
            // becomes 40.
            double dimensionOffset = specimen.PartType.Value == PartType.CurvedPlate ? specimen.Pipe.Length.Value : specimen.Plate.Width.Value;
            return specimen.HasWeld ? dimensionOffset / 2 : dimensionOffset;
        }

        private FoundationCLI.Geometry3D.TransformationMatrix GetMeshTransform(double originOffset, FoundationCLI.Geometry3D.Vector meshOrientation, double axisOffset, FoundationCLI.Geometry3D.Vector axisOffsetOrientation, bool isCurved = false)
        {
            // A unit Z orientation marks the thickness case.
            bool isThickness = Comparison.AreApproximatelyEqual(meshOrientation.Z, 1);
            var originAdjustment = GetOriginAdjustment(originOffset, meshOrientation);
            // Curved length and width boxes are moved along their own orientation; thickness and
            // flat boxes along the axis orientation.
            var axisAdjustment = GetAwayFromAxisAdjustment(axisOffset, isThickness || !isCurved ? axisOffsetOrientation : meshOrientation, isCurved, isThickness);

            // Once the curved path adds a rotation the factors no longer commute, so swapping them
            // moves the box.
            return axisAdjustment * originAdjustment;
        }

        /// <summary>
        /// Returns the transformation matrix required to translate a cube to the origin of the Borehole Coordinate System.
        /// The specimen's dimension will thus be centered on the axis corresponding to its dimension 
        /// (X, Z or Y axis for a width, length or thickness configuration respectively).
        /// </summary>
        /// <param name="adjustmentValue"> Value of the translation.</param>
        /// <param name="orientation"> Mesh orientation. Indicates the translation axis</param>
        private static FoundationCLI.Geometry3D.TransformationMatrix GetOriginAdjustment(double adjustmentValue, FoundationCLI.Geometry3D.Vector orientation) => GetTranslationMatrix(adjustmentValue, orientation);

        /// <summary>
        /// Returns the transformation matrix required to translate an object in the centre of its orientation (<paramref name="orientation"/>).
        /// For a curved, thickness-oriented object, the mesh is positioned at a distance of <paramref name="adjustmentValue"/> from the top of the outer surface of the object.
        /// For all other cases, the translation is equal to <paramref name="adjustmentValue"/>, in the axis direction of <paramref name="orientation"/>
        /// </summary>
        /// <param name="adjustmentValue">Value of the translation</param>
        /// <param name="orientation"> Indicates the orientation of the adjustment</param>
        /// <param name="isCurved"> Indicates if the object has a curved shape(cylinder or curved plate). Used to apply the specific curved transform for thickness measurement.</param>
        /// <param name="isThickness"> Indicates if the object is oriented in thickness. Used to apply specific transform for thickness measurement on curved plate</param>
        private FoundationCLI.Geometry3D.TransformationMatrix GetAwayFromAxisAdjustment(double adjustmentValue, FoundationCLI.Geometry3D.Vector orientation, bool isCurved, bool isThickness)
        {
            FoundationCLI.Geometry3D.TransformationMatrix matrix;
            if (isCurved)
            {
                // Outside the thickness case the adjustment value is not applied to curved parts;
                // only the arc placement moves the box.
                matrix = isThickness ? GetTranslationMatrix(adjustmentValue, orientation) : new();
                double radius = _specimen.Pipe.OuterDiameter.Value / 2;

                // Degrees × π/360 is half the opening in radians, e.g. 60 gives π/6 ≈ 0.524.
                double angle = (_specimen.PartType.Value == PartType.CurvedPlate ? CurvedPlateAngularOpening : _specimen.Pipe.AngularOpening.Value) * Math.PI / 360;
                matrix *= GetCurvedTranslationMatrix(radius, angle, orientation, isThickness);
            }
            else
            {
                matrix = GetTranslationMatrix(adjustmentValue, orientation);
            }
            return matrix;
        }

        /// <summary>
        /// Model Y and Z are swapped into the renderer vector: (x, y, z) becomes (x, z, y).
        /// </summary>
        private static FoundationCLI.Geometry3D.TransformationMatrix GetTranslationMatrix(double value, FoundationCLI.Geometry3D.Vector orientation) => FoundationCLI.Geometry3D.TransformationMatrix.CreateTranslation(new(value * orientation.X, value * orientation.Z, value * orientation.Y));

        private static FoundationCLI.Geometry3D.TransformationMatrix GetCurvedTranslationMatrix(double radius, double angle, FoundationCLI.Geometry3D.Vector orientation, bool needRotation = false)
        {
            // For radius r and angle a, z is the chord 2r·sin(a/2) and y reduces to r(1 − cos a).
            // For r = 100 and a = π/6: x = 50, z ≈ 51.8, y ≈ 13.4. A zero angle makes x/z 0/0,
            // giving NaN.
            double x = radius * Math.Sin(angle);
            double z = Math.Sqrt(2 * radius * radius * (1 - Math.Cos(angle)));
            double y = Math.Sin(Math.Acos(x / z)) * z;

            FoundationCLI.Geometry3D.TransformationMatrix rotation = new();
            if (needRotation)
            {
                // The box is turned by the same angle, about X for X-oriented boxes and about Z
                // otherwise.
                rotation = Comparison.AreApproximatelyEqual(orientation.X, 1)
                    ? FoundationCLI.Geometry3D.TransformationMatrix.CreateRotationAroundXAxis(FoundationCLI.Geometry3D.Angle.FromRadians(-angle))
                    : FoundationCLI.Geometry3D.TransformationMatrix.CreateRotationAroundZAxis(FoundationCLI.Geometry3D.Angle.FromRadians(-angle));
            }
            // orientation.Y feeds the X component and orientation.X the Z component with opposite
            // sign; the vertical shift is always -y.
            return FoundationCLI.Geometry3D.TransformationMatrix.CreateTranslation(new(orientation.Y * x, -y, -orientation.X * x)) * rotation;
        }

        /// <summary>
        /// Returns the specimen mesh parameters
        /// </summary>
        /// <param name="dimension">length, width or thickness of the object</param>
        /// <param name="orientation">Mesh orientation</param>
        private FoundationCLI.Geometry3D.BoxParameters GetMeshParameters(double dimension, FoundationCLI.Geometry3D.Vector orientation) => new(
             (float)Math.Max(SegmentWidth * _unitConversionFactor, dimension * orientation.X),
             (float)Math.Max(SegmentWidth * _unitConversionFactor, dimension * orientation.Z),
             (float)Math.Max(SegmentWidth * _unitConversionFactor, dimension * orientation.Y));

        private void ResetMeshParameters()
        {
            MeshParameters = null;
            TransformationMatrix = null;
        }

        private void RaiseChangedEvent() => Changed?.Invoke();

        /// <summary>
        /// English units scale SegmentWidth by the library's length conversion factor; metric keeps
        /// 1.
        /// </summary>
        private void SetUnitConversionFactor(UnitSystem unitSystem) => _unitConversionFactor = unitSystem == UnitSystem.Imperial ? UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Inch) : 1;
    }
}
