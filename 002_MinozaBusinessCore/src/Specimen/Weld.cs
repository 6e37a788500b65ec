using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Weld of a plate or a pipe, described in passes from the bottom up: root, land, hot pass and
    /// fill. The weld spans the whole specimen thickness (Height), so the fill height is what the
    /// other passes leave of it and cannot be set. Every change rebuilds Shape and SideContour,
    /// unless it leaves a U weld with an offset.
    /// </summary>
    public class Weld : Part, IWeld
    {
        /// <summary>
        /// Limits in millimetres; the height follows the specimen thickness.
        /// </summary>
        public const double MinimalHeight = 0.05;
        public const double MaximalHeight = 1000000;
        public const double MinimalOffset = 0.0;
        public const double MaximalOffset = 1000000;
        public const double MinimalHazWidth = 0.0;
        public const double MaximalHazWidth = 1000000;

        /// <summary>
        /// A symmetric V weld whose fill takes the whole height at 30 degrees.
        /// </summary>
        public static readonly WeldSetup DefaultWeld = new WeldSetup
        {
            Material = DefaultMaterial,
            Fill = new AngularWeldSectionSetup { Height = 0.0, Angle = 30.0 },
        };

        private double _heightValue;
        private WeldType _typeValue;
        private WeldSymmetry _symmetryValue;
        private double _offsetValue;
        private double _hazWidthValue;
        private bool _isUpdatingGeometry;

        private readonly BoundedValue<double> _height;
        private readonly ChoiceValue<WeldType> _type;
        private readonly ChoiceValue<WeldSymmetry> _symmetry;
        private readonly BoundedValue<double> _offset;
        private readonly BoundedValue<double> _hazWidth;
        private readonly WeldCap _upperCap;
        private readonly WeldCap _lowerCap;
        private readonly AngularWeldSection _fill;
        private readonly AngularWeldSection _hotPass;
        private readonly WeldSection _landForCrossPenetration;
        private readonly AngularWeldSection _root;
        private readonly ObservableValue<IContour> _sideContour;

        public IChoiceValue<WeldType> Type => _type;

        public IChoiceValue<WeldSymmetry> Symmetry => _symmetry;

        public IBoundedValue<double> Offset => _offset;

        public IBoundedValue<double> HazWidth => _hazWidth;

        public IWeldCap UpperCap => _upperCap;

        public IWeldCap LowerCap => _lowerCap;

        public IAngularWeldSection Fill => _fill;

        public IAngularWeldSection HotPass => _hotPass;

        public IWeldSection LandForCrossPenetration => _landForCrossPenetration;

        public IAngularWeldSection Root => _root;

        /// <summary>
        /// Null on a plate.
        /// </summary>
        public ScanOrientation? PipeScanOriention { get; private set; }

        public IObservableValue<IContour> SideContour => _sideContour;

        /// <summary>
        /// Total height of the weld, equal to the specimen thickness, in mm.
        /// </summary>
        internal BoundedValue<double> Height => _height;

        /// <summary>
        /// Extent along the weld axis of a plate or axial pipe weld, in mm.
        /// </summary>
        internal double Length { get; private set; }

        /// <summary>
        /// Outer radius of the pipe, in mm; not used on a plate.
        /// </summary>
        internal double OuterRadius { get; private set; }

        /// <summary>
        /// Angular opening of a circumferential pipe weld, in degrees.
        /// </summary>
        internal double OpeningAngle { get; private set; }

        private Weld(WeldSetup weldSetup, double thickness, ScanOrientation? pipeScanOrientation, double length, double outerRadius, double openingAngle, bool readOnly)
            : base(weldSetup.Material, readOnly)
        {
            PipeScanOriention = pipeScanOrientation;
            Length = length;
            OuterRadius = outerRadius;
            OpeningAngle = openingAngle;

            _heightValue = thickness;
            _height = new BoundedValueBuilder<double>()
                .SetValue(() => _heightValue, SetHeight)
                .SetFullBoundary(MinimalHeight, MaximalHeight)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _typeValue = SetupEnumsConverter.Convert(weldSetup.WeldType);
            _type = new ChoiceValueBuilder<WeldType>()
                .SetAvailableItemsLocal(new List<WeldType> { WeldType.VShape, WeldType.UShape })
                .SetValue(() => _typeValue, SetType)
                .SetReadOnly(readOnly)
                .BuildResult();

            _symmetryValue = SetupEnumsConverter.Convert(weldSetup.WeldSymmetry);
            _symmetry = new ChoiceValueBuilder<WeldSymmetry>()
                .SetAvailableItemsLocal(new List<WeldSymmetry> { WeldSymmetry.Symmetric, WeldSymmetry.StraightLeft, WeldSymmetry.StraightRight })
                .SetValue(() => _symmetryValue, SetSymmetry)
                .SetReadOnly(readOnly)
                .BuildResult();

            _offsetValue = weldSetup.Offset;
            _offset = new BoundedValueBuilder<double>()
                .SetValue(() => _offsetValue, SetOffset)
                .SetFullBoundary(MinimalOffset, MaximalOffset)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _hazWidthValue = weldSetup.HazWidth;
            _hazWidth = new BoundedValueBuilder<double>()
                .SetValue(() => _hazWidthValue, SetHazWidth)
                .SetFullBoundary(MinimalHazWidth, MaximalHazWidth)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _upperCap = new WeldCap(weldSetup.UpperCapHeight, weldSetup.UpperCapWidth, readOnly);
            _lowerCap = new WeldCap(weldSetup.LowerCapHeight, weldSetup.LowerCapWidth, readOnly);

            // The fill height is derived from the others, so only its angle can be edited.
            _fill = new AngularWeldSection(weldSetup.Fill ?? AngularWeldSection.DefaultAngularWeldSection, MaximalHeight, true, readOnly);
            _hotPass = new AngularWeldSection(weldSetup.HotPass ?? AngularWeldSection.DefaultAngularWeldSection, MaximalHeight, readOnly, readOnly);
            _landForCrossPenetration = new WeldSection(weldSetup.LandForCrossPenetration ?? new WeldSectionSetup(), MaximalHeight, readOnly);
            _root = new AngularWeldSection(weldSetup.Root ?? AngularWeldSection.DefaultAngularWeldSection, MaximalHeight, readOnly, readOnly);

            _sideContour = new ObservableValueBuilder<IContour>()
                .SetValue((IContour)null)
                .SetReadOnly(true)
                .BuildResult();

            _upperCap.GeometryChanged += UpdateGeometry;
            _lowerCap.GeometryChanged += UpdateGeometry;
            _fill.GeometryChanged += UpdateGeometry;
            _hotPass.GeometryChanged += UpdateGeometry;
            _landForCrossPenetration.GeometryChanged += UpdateGeometry;
            _root.GeometryChanged += UpdateGeometry;

            UpdateGeometry();
        }

        #region Factories

        internal static Weld CreateForPlate(WeldSetup weldSetup, double thickness, double length, bool readOnly)
        {
            return new Weld(weldSetup, thickness, null, length, 0.0, 0.0, readOnly);
        }

        internal static Weld CreateForPlate(double thickness, double length, bool readOnly)
        {
            return CreateForPlate(DefaultWeld, thickness, length, readOnly);
        }

        internal static Weld CreateForAxialPipe(WeldSetup weldSetup, double thickness, double length, double outerRadius, bool readOnly)
        {
            return new Weld(weldSetup, thickness, ScanOrientation.Axial, length, outerRadius, 0.0, readOnly);
        }

        internal static Weld CreateForAxialPipe(double thickness, double length, double outerRadius, bool readOnly)
        {
            return CreateForAxialPipe(DefaultWeld, thickness, length, outerRadius, readOnly);
        }

        internal static Weld CreateForCircumferentialPipe(WeldSetup weldSetup, double thickness, double outerRadius, double angularOpening, bool readOnly)
        {
            return new Weld(weldSetup, thickness, ScanOrientation.Circumferential, 0.0, outerRadius, angularOpening, readOnly);
        }

        internal static Weld CreateForCircumferentialPipe(double thickness, double outerRadius, double angularOpening, bool readOnly)
        {
            return CreateForCircumferentialPipe(DefaultWeld, thickness, outerRadius, angularOpening, readOnly);
        }

        #endregion

        #region Placement on the specimen

        internal void SetForPlate(double length)
        {
            PipeScanOriention = null;
            Length = length;
            UpdateGeometry();
        }

        internal void SetForAxialPipe(double length, double outerRadius)
        {
            PipeScanOriention = ScanOrientation.Axial;
            Length = length;
            OuterRadius = outerRadius;
            UpdateGeometry();
        }

        internal void SetForCircumferentialPipe(double outerRadius, double angularOpening)
        {
            PipeScanOriention = ScanOrientation.Circumferential;
            OuterRadius = outerRadius;
            OpeningAngle = angularOpening;
            UpdateGeometry();
        }

        #endregion

        #region Value setters

        private void SetHeight(double height)
        {
            _heightValue = height;
            UpdateGeometry();
        }

        private void SetType(WeldType type)
        {
            _typeValue = type;
            UpdateGeometry();
        }

        private void SetSymmetry(WeldSymmetry symmetry)
        {
            _symmetryValue = symmetry;
            UpdateGeometry();
        }

        private void SetOffset(double offset)
        {
            _offsetValue = offset;
            UpdateGeometry();
        }

        private void SetHazWidth(double hazWidth)
        {
            _hazWidthValue = hazWidth;
            UpdateGeometry();
        }

        #endregion

        /// <summary>
        /// Sets the fill to what root, land and hot pass leave of the height (never below 0), then
        /// rebuilds the shape and the side contour. The fill change it makes does not start a
        /// second rebuild. A U weld with an offset is not built: its arc must be centred on the
        /// axis, and a template turning an offset weld into a U clears the offset after the type.
        /// </summary>
        private void UpdateGeometry()
        {
            if (_isUpdatingGeometry || (_typeValue == WeldType.UShape && _offsetValue > 0))
            {
                return;
            }

            _isUpdatingGeometry = true;
            try
            {
                double fillHeight = _heightValue - _root.Height.Value - _landForCrossPenetration.Height.Value - _hotPass.Height.Value;
                _fill.Height.SetValue(Math.Max(fillHeight, 0.0));

                Shape.SetValue(ShapeGenerator.CreateWeldGeometry(this));
                _sideContour.SetValue(ShapeGenerator.CreateSideContour(this));
            }
            finally
            {
                _isUpdatingGeometry = false;
            }
        }

        #region IWeld

        public IReadOnlyList<ISegment> GetLeftSideSegments()
        {
            return ShapeGenerator.CreateLeftSideSegments(this).ToList();
        }

        public IReadOnlyList<ISegment> GetRightSideSegments()
        {
            return ShapeGenerator.CreateRightSideSegments(this).ToList();
        }

        public IReadOnlyList<ISegment> GetLeftSideHazSegments()
        {
            return ShapeGenerator.CreateLeftSideHazSegments(this).ToList();
        }

        public IReadOnlyList<ISegment> GetRightSideHazSegments()
        {
            return ShapeGenerator.CreateRightSideHazSegments(this).ToList();
        }

        public IReadOnlyList<ISegment> GetUpperCapSideSegments(IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments)
        {
            return ShapeGenerator.CreateUpperCapSideSegments(this, leftSegments, rightSegments).ToList();
        }

        public IEnumerable<ISegment> GetLowerCapSideSegments(IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments)
        {
            return ShapeGenerator.CreateLowerCapSideSegments(this, leftSegments, rightSegments);
        }

        #endregion

        #region Part

        public override double GetDepth()
        {
            return _heightValue;
        }

        /// <summary>
        /// Along the weld: half the length on each side of the centre, or half the arc of the
        /// opening on the outer surface for a circumferential pipe weld.
        /// </summary>
        public override double GetMinimumScanOffset()
        {
            return -GetScanExtent() / 2.0;
        }

        public override double GetMaximumScanOffset()
        {
            return GetScanExtent() / 2.0;
        }

        /// <summary>
        /// Across the weld: from the leftmost to the rightmost point of its sides.
        /// </summary>
        public override double GetMinimumIndexOffset()
        {
            var points = GetSidePoints();
            return points.Any() ? points.Min(point => point.Y) : 0.0;
        }

        public override double GetMaximumIndexOffset()
        {
            var points = GetSidePoints();
            return points.Any() ? points.Max(point => point.Y) : 0.0;
        }

        public override double GetIndexOffsetResolution()
        {
            return _offset.Resolution;
        }

        public override double GetScanOffsetResolution()
        {
            return _height.Resolution;
        }

        /// <summary>
        /// The weld is centred on the axis and spans the thickness.
        /// </summary>
        public override Point GetCentroid()
        {
            return new Point(0.0, 0.0, _heightValue / 2.0);
        }

        /// <summary>
        /// As for the specimen: on a circumferential pipe the distance is scaled to the radius at
        /// the given depth; otherwise it is the plain distance.
        /// </summary>
        public override double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters)
        {
            double distance = Math.Abs(secondPointInMeters - firstPointInMeters);
            if (PipeScanOriention == ScanOrientation.Circumferential)
            {
                double outerRadiusInMeters = UnitUtils.Convert(OuterRadius, UnitType.Millimeter, UnitType.Meter);
                return distance / outerRadiusInMeters * (outerRadiusInMeters - depthInMeters);
            }
            return distance;
        }

        private double GetScanExtent()
        {
            if (PipeScanOriention == ScanOrientation.Circumferential)
            {
                return 2 * Math.PI * OuterRadius * OpeningAngle / 360.0;
            }
            return Length;
        }

        private List<Point> GetSidePoints()
        {
            return GetLeftSideSegments().Concat(GetRightSideSegments())
                .SelectMany(segment => new[] { segment.FirstPoint, segment.SecondPoint })
                .ToList();
        }

        #endregion

        public WeldSetup ExtractSetup()
        {
            return ExtractSetup(this);
        }

        /// <summary>
        /// Returns null for a null weld; otherwise a snapshot of its values.
        /// </summary>
        internal static WeldSetup ExtractSetup(IWeld weld)
        {
            if (weld == null)
            {
                return null;
            }

            return new WeldSetup
            {
                Material = MaterialConvert.ConvertMaterialClassToSetup(weld.MaterialClass),
                Fill = AngularWeldSection.ExtractSetup(weld.Fill),
                HotPass = AngularWeldSection.ExtractSetup(weld.HotPass),
                LandForCrossPenetration = WeldSection.ExtractSetup(weld.LandForCrossPenetration),
                Root = AngularWeldSection.ExtractSetup(weld.Root),
                WeldType = SetupEnumsConverter.Convert(weld.Type.Value),
                WeldSymmetry = SetupEnumsConverter.Convert(weld.Symmetry.Value),
                Offset = weld.Offset.Value,
                HazWidth = weld.HazWidth.Value,
                UpperCapWidth = weld.UpperCap.Width.Value,
                UpperCapHeight = weld.UpperCap.Height.Value,
                LowerCapWidth = weld.LowerCap.Width.Value,
                LowerCapHeight = weld.LowerCap.Height.Value,
            };
        }
    }
}
