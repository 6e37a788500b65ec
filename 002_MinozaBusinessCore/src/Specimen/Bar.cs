/*
 * Models a cylindrical bar specimen: radius, length and scan orientation are exposed as editable
 * bounded or choice values, and their getters read private backing fields. Each setter stores the
 * new value and calls UpdateGeometry, which rebuilds two solids: the displayed Shape inherited
 * from Part and a long ShapeForVolumetry in meters. The offset limits, centroid and defect-surface
 * queries all branch on the current scan orientation, which selects X- or Y-oriented geometry.
 * ExtractSetup turns a bar back into a BarSetup, and the IBar constructor rebuilds a bar from that
 * setup.
 */
using System;
using System.Linq;
using FoundationCLI.Geometry3D;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Specimen;
using ModelScanOrientation = Minoza.Model.Specimen.ScanOrientation;
using SetupScanOrientation = Minoza.BusinessCore.Setup.Enums.ScanOrientation;

namespace Minoza.BusinessCore.Specimen
{
    public class Bar : Part, IBar
    {
        /// <summary>
        /// Bounds handed to SetFullBoundary for the radius, in millimeters like the radius value.
        /// </summary>
        public const double MinimalRadius = 0.025;
        public const double MaximalRadius = 500000;

        /// <summary>
        /// Bounds handed to SetFullBoundary for the length, also in millimeters.
        /// </summary>
        public const double MinimalLength = 0.1;
        public const double MaximalLength = 1000000;

        /// <summary>
        /// Setup used by the parameterless constructor: the shared default material, a 100 mm
        /// radius, a 200 mm length and circumferential scanning.
        /// </summary>
        public static readonly BarSetup DefaultBar = new BarSetup
        {
            Material = DefaultMaterial,
            Radius = 100,
            Length = 200,
            ScanOrientation = SetupScanOrientation.Circumferential,
        };

        /// <summary>
        /// Backing fields read by the value getters; they change only through the Set methods, and
        /// each Set method then rebuilds the geometry.
        /// </summary>
        private double _radiusValue;
        private double _lengthValue;
        private ScanOrientation _scanOrientationValue;

        private readonly BoundedValue<double> _radius;
        public IBoundedValue<double> Radius { get { return _radius; } }

        private readonly BoundedValue<double> _length;
        public IBoundedValue<double> Length { get { return _length; } }

        private readonly ChoiceValue<ScanOrientation> _scanOrientation;
        public IChoiceValue<ScanOrientation> ScanOrientation { get { return _scanOrientation; } }

        public Bar(bool readOnly = true)
            : this(DefaultBar, readOnly)
        {
        }

        /// <summary>
        /// ExtractSetup maps a null bar to null, and the chained constructor then reads
        /// barSetup.Material, so a null bar cannot be used here.
        /// </summary>
        public Bar(IBar bar, bool readOnly = true)
            : this(ExtractSetup(bar), readOnly)
        {
        }

        internal Bar(BarSetup barSetup, bool readOnly = true)
            : base(barSetup.Material, readOnly)
        {
            _radiusValue = barSetup.Radius;
            // The value reads _radiusValue through the lambda and writes through SetRadius, so
            // edits made through Radius regenerate the shapes.
            _radius = new BoundedValueBuilder<double>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetValue(
                    () => _radiusValue,
                    SetRadius)
                .SetFullBoundary(MinimalRadius, MaximalRadius)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _lengthValue = barSetup.Length;
            _length = new BoundedValueBuilder<double>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetValue(
                    () => _lengthValue,
                    SetLength)
                .SetFullBoundary(MinimalLength, MaximalLength)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            // The setup enum is converted to the model enum; only Axial and Circumferential are
            // offered as choices.
            _scanOrientationValue = barSetup.ScanOrientation.Convert();
            _scanOrientation = new ChoiceValueBuilder<ScanOrientation>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetAvailableItemsLocal(new System.Collections.Generic.List<ScanOrientation> { ModelScanOrientation.Axial, ModelScanOrientation.Circumferential })
                .SetValue(
                    () => _scanOrientationValue,
                    SetScanOrientation)
                .SetReadOnly(readOnly)
                .BuildResult();

            // Runs last because it reads ScanOrientation.Value and _radius.Unit, so all three
            // values must already be built.
            UpdateGeometry();
        }

        private void UpdateGeometry()
        {
            ISolid forBasicsShape;
            // Radius in meters for the volumetric solid. For example, with the default 100 mm
            // radius this gives 0.1, while the displayed shape keeps the raw 100.
            double previousValue = UnitUtils.Convert(_radiusValue, _radius.Unit, UnitType.Meter);
            // Circumferential scanning builds Y-oriented bars and axial scanning builds X-oriented
            // bars; the volumetric one always uses the fixed large length instead of the bar
            // length.
            if (ScanOrientation.Value == ModelScanOrientation.Circumferential)
            {
                forBasicsShape = ShapeGenerator.GenerateYOrientedBarShape(_radiusValue, _lengthValue);
                ShapeForVolumetry = ShapeGenerator.GenerateYOrientedBarShape(previousValue, LargeValueForVolumetricShape);
            }
            else if (ScanOrientation.Value == ModelScanOrientation.Axial)
            {
                forBasicsShape = ShapeGenerator.GenerateXOrientedBarShape(_radiusValue, _lengthValue);
                ShapeForVolumetry = ShapeGenerator.GenerateXOrientedBarShape(previousValue, LargeValueForVolumetricShape);
            }
            else
            {
                // Reached only if the orientation is neither of the two offered choices.
                throw new NotImplementedException("Invalid scan orientation");
            }
            // Shape is set after ShapeForVolumetry, so anything observing Shape sees the new
            // volumetric solid as well.
            Shape.SetValue(forBasicsShape);
        }

        /// <summary>
        /// Each setter stores its backing field before calling UpdateGeometry, because the geometry
        /// reads the fields rather than the arguments.
        /// </summary>
        private void SetRadius(double radius)
        {
            _radiusValue = radius;
            UpdateGeometry();
        }

        private void SetLength(double length)
        {
            _lengthValue = length;
            UpdateGeometry();
        }

        private void SetScanOrientation(ScanOrientation scanOrientation)
        {
            _scanOrientationValue = scanOrientation;
            UpdateGeometry();
        }

        public BarSetup ExtractSetup()
        {
            return ExtractSetup(this);
        }

        /// <summary>
        /// A bar has no single depth, so callers must not ask for one.
        /// </summary>
        public override double GetDepth()
        {
            throw new NotSupportedException("Bar depth is not supported");
        }

        /// <summary>
        /// Maps null to null. The scan orientation is converted back from the model enum to the
        /// setup enum.
        /// </summary>
        internal static BarSetup ExtractSetup(IBar bar)
        {
            if (bar == null)
            {
                return null;
            }

            return new BarSetup
            {
                Material = MaterialConvert.ConvertMaterialClassToSetup(bar.MaterialClass),
                Radius = bar.Radius.Value,
                Length = bar.Length.Value,
                ScanOrientation = bar.ScanOrientation.Value.Convert()
            };
        }

        /// <summary>
        /// Scan offsets are centred on zero. For example, circumferential scanning with radius 100
        /// gives a limit of 2π·100 ≈ 628.3, so the range is about −314.2 to 314.2.
        /// </summary>
        public override double GetMinimumScanOffset()
        {
            return -(GetScanOffsetLimit()) / 2;
        }

        public override double GetMaximumScanOffset()
        {
            return GetScanOffsetLimit() / 2;
        }

        /// <summary>
        /// Index offsets are also symmetric; for circumferential scanning the limit is
        /// PipeBarDefaultLength, giving −5000 to 5000.
        /// </summary>
        public override double GetMinimumIndexOffset()
        {
            return -(GetIndexOffsetLimit() / 2);
        }

        public override double GetMaximumIndexOffset()
        {
            return GetIndexOffsetLimit() / 2;
        }

        /// <summary>
        /// Index resolution always follows the radius and scan resolution always follows the
        /// length, whatever the orientation.
        /// </summary>
        public override double GetIndexOffsetResolution()
        {
            return Radius.Resolution;
        }

        public override double GetScanOffsetResolution()
        {
            return Length.Resolution;
        }

        public override Point GetCentroid()
        {
            // Uses the first cylindrical surface of the volumetric solid; First throws if that
            // solid has no cylindrical surface.
            return ShapeForVolumetry.CylindricalSurfaces.First().Centroid;
        }

        public override double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters)
        {
            // For non-axial scanning, the surface distance is scaled to the radius at the given
            // depth. For example, R = 0.1 m, depth 0.02 m and a distance of 0.01 m give 0.01 / 0.1
            // × 0.08 = 0.008 m.
            if (ScanOrientation.Value != ModelScanOrientation.Axial)
            {
                return Math.Abs(secondPointInMeters - firstPointInMeters) / GeometryUtils.ValueIn(Radius, UnitType.Meter) * (GeometryUtils.ValueIn(Radius, UnitType.Meter) - depthInMeters);
            }
            // In axial scanning the distance is used unscaled.
            return Math.Abs(secondPointInMeters - firstPointInMeters);
        }

        /// <summary>
        /// The circumference, in the radius unit, when scanning runs around the bar; otherwise the
        /// fixed PipeBarDefaultLength.
        /// </summary>
        private double GetScanOffsetLimit()
        {
            if (ModelScanOrientation.Circumferential == ScanOrientation.Value)
            {
                return Radius.Value * 2 * Math.PI;
            }
            return PipeBarDefaultLength;
        }
        /// <summary>
        /// Mirror of the scan limit: the circumference applies to index offsets only in axial
        /// scanning.
        /// </summary>
        private double GetIndexOffsetLimit()
        {
            if (ScanOrientation.Value == ModelScanOrientation.Axial)
            {
                return Radius.Value * 2 * Math.PI;
            }
            return PipeBarDefaultLength;
        }
    }
}
