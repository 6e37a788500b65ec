/*
 * Models a rectangular plate specimen whose thickness, width and length are bounded, observable
 * millimetre values backed by private fields. Each setter writes its field, keeps an optional weld
 * in step and regenerates both the display shape and a metre-scaled volumetric shape. A weld is
 * added or dropped through HasWeld, and while one exists the plate listens to its own material
 * values and copies them into the weld's material. Counterbore geometry changes also regenerate
 * the shape. ExtractSetup turns any IPlate into a PlateSetup, and the copy constructor rebuilds a
 * plate from that setup.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Specimen
{
    public class Plate : Part, IPlate
    {

        /// <summary>
        /// Bounds handed to each value's SetFullBoundary, in millimetres; MinimalThickness is also
        /// written back as the thickness minimum when the weld is removed.
        /// </summary>
        public const double MinimalThickness = 0.05;
        public const double MaximalThickness = 1000000;
        public const double MinimalLength = 0.1;
        public const double MaximalLength = 1000000;
        public const double MinimalWidth = 0.05;
        public const double MaximalWidth = 1000000;

        /// <summary>
        /// Default plate initialisation data
        /// </summary>
        public static readonly PlateSetup DefaultPlate = new PlateSetup
        {
            Material = DefaultMaterial,
            Thickness = 25, // in Millimetres
            Length = 300,   // in Millimetres
            Width = 300,    // in Millimetres
            Weld = null,
        };

        /// <summary>
        /// The bounded values below hold only getter and setter closures over these fields, so
        /// every setter must write the field before anything reads the value.
        /// </summary>
        private double _thicknessValue;
        private double _widthValue;
        private double _lengthValue;
        private readonly BoundedValue<double> _thickness;
        private readonly BoundedValue<double> _width;
        private readonly BoundedValue<double> _length;
        private Weld _weld;
        /// <summary>
        /// Not stored: its getter reports whether _weld is non-null.
        /// </summary>
        private readonly ObservableValue<bool> _hasWeld;
        private readonly CounterboresDictionnary _counterboresDictionnary;

        public IBoundedValue<double> Thickness => _thickness;

        public IBoundedValue<double> Width => _width;

        public IBoundedValue<double> Length => _length;

        public IObservableValue<bool> HasWeld => _hasWeld;
        public IWeld Weld => _weld;

        /// <summary>
        /// Uses DefaultPlate: 25 mm thick, 300 by 300 mm, no weld.
        /// </summary>
        public Plate(bool readOnly = true) : this(DefaultPlate, readOnly)
        {
        }

        /// <summary>
        /// Copies through ExtractSetup; a null plate gives a null setup, and reading its Material
        /// then throws NullReferenceException.
        /// </summary>
        public Plate(IPlate plate, bool readOnly = true) : this(ExtractSetup(plate), readOnly)
        {
        }

        /// <summary>
        /// Order matters: the fields are set before their values are built, _hasWeld exists before
        /// UpdateGeometry reads it, and the weld is sized from fields that are already assigned.
        /// </summary>
        internal Plate(PlateSetup plateSetup, bool readOnly) : base(plateSetup.Material, readOnly)
        {
            _thicknessValue = plateSetup.Thickness;
            _thickness = new BoundedValueBuilder<double>()
                .SetValue(() => _thicknessValue, SetThickness)
                .SetFullBoundary(MinimalThickness, MaximalThickness)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _widthValue = plateSetup.Width;
            _width = new BoundedValueBuilder<double>()
                .SetValue(() => _widthValue, SetWidth)
                .SetFullBoundary(MinimalWidth, MaximalWidth)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _lengthValue = plateSetup.Length;
            _length = new BoundedValueBuilder<double>()
                .SetValue(() => _lengthValue, SetLength)
                .SetFullBoundary(MinimalLength, MaximalLength)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _hasWeld = new ObservableValueBuilder<bool>()
                .SetValue(() => _weld != null, SetHasWeld)
                .SetReadOnly(readOnly)
                .BuildResult();

            if (plateSetup.Weld != null)
            {
                // The weld takes the plate's current thickness and length, so it starts aligned
                // with the plate.
                _weld = Minoza.BusinessCore.Specimen.Weld.CreateForPlate(plateSetup.Weld, _thicknessValue, _lengthValue, readOnly);
                SubscribeToMaterialChanges();
            }

            _counterboresDictionnary = new CounterboresDictionnary(plateSetup.Counterbores, readOnly);
            // Counterbore edits reach the plate only through this event, which rebuilds the shape.
            _counterboresDictionnary.GeometryChanged += OnCounterboreGeometryChanged;

            // Runs last because it reads all three dimensions and HasWeld.
            UpdateGeometry();

        }

        /// <summary>
        /// The weld height follows the plate thickness so the two stay equal.
        /// </summary>
        private void SetThickness(double thickness)
        {
            _thicknessValue = thickness;
            if (_weld != null)
            {
                _weld.Height.Value = thickness;
            }
            UpdateGeometry();
        }

        private void SetWidth(double width)
        {
            _widthValue = width;
            UpdateGeometry();
        }

        private void SetLength(double length)
        {
            _lengthValue = length;
            // Re-fits an existing weld to the new length; no effect when there is no weld.
            _weld?.SetForPlate(_lengthValue);
            UpdateGeometry();
        }

        /// <summary>
        /// Runs when HasWeld is written. Adding creates a writable weld from the current
        /// dimensions, and removing drops it. The shape is rebuilt either way because the width
        /// offset depends on the weld.
        /// </summary>
        private void SetHasWeld(bool hasWeld)
        {
            if (hasWeld)
            {
                _weld = Minoza.BusinessCore.Specimen.Weld.CreateForPlate(_thicknessValue, _lengthValue, false); //Creating a weld from current values
                _weld.MaterialClass.SetFromMaterial(MaterialClass); // Setting the default value of the weld as the current material
                SubscribeToMaterialChanges(); // After that, when material is changed, also update weld
            }
            else
            {
                UnsubscribeToMaterialChanges(); // When having no more weld, we stop listenning for material changes
                _weld = null;
                _thickness.Minimum = MinimalThickness; // Setting back the original minimum
            }
            UpdateGeometry();
        }

        /// <summary>
        /// The same seven events must be detached in UnsubscribeToMaterialChanges. Otherwise the
        /// handler would stay attached after _weld is cleared and would dereference null.
        /// </summary>
        private void SubscribeToMaterialChanges()
        {
            MaterialClass.Key.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.LongitudinalVelocity.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.HasShearVelocity.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.ShearWaveVelocity.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.Density.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.LongitudinalWaveAttenuationCoefficient.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.ShearWaveAttenuationCoefficient.ValueChanged += OnThisMaterialChangedUpdateWeldMaterial;
        }

        private void UnsubscribeToMaterialChanges()
        {
            MaterialClass.Key.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.LongitudinalVelocity.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.HasShearVelocity.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.ShearWaveVelocity.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.Density.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.LongitudinalWaveAttenuationCoefficient.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
            MaterialClass.ShearWaveAttenuationCoefficient.ValueChanged -= OnThisMaterialChangedUpdateWeldMaterial;
        }

        /// <summary>
        /// Attached only while _weld is non-null, which is why there is no null check here.
        /// </summary>
        private void OnThisMaterialChangedUpdateWeldMaterial(object sender, EventArgs eventArgs)
        {
            _weld.MaterialClass.SetFromMaterial(MaterialClass);
        }

        /// <summary>
        /// Example: length 300 and width 300 with no weld give both offsets as 150, so the plate
        /// sits centred in Y and offset in width. With a weld, the width offset drops to 0. The
        /// volumetric shape uses the same thickness and offsets divided by 1000, which turns
        /// millimetres into metres, with LargeValueForVolumetricShape as its length and width.
        /// </summary>
        private void UpdateGeometry()
        {
            var offsetIfHasWeld = _hasWeld.Value ? 0 : _widthValue / 2.0;
            var offsetIfOriginInCenterY = _lengthValue / 2.0;
            Solid generatePlateShape = ShapeGenerator.GeneratePlateShape(_thicknessValue, _lengthValue, _widthValue, offsetIfOriginInCenterY, offsetIfHasWeld);
            ShapeForVolumetry = ShapeGenerator.GeneratePlateShape(_thicknessValue / 1000.0, LargeValueForVolumetricShape, LargeValueForVolumetricShape, offsetIfOriginInCenterY / 1000.0, offsetIfHasWeld / 1000.0);

            Shape.SetValue(generatePlateShape);
        }

        /// <summary>
        /// Keeps the weld's material matching whenever the plate material is replaced through this
        /// override.
        /// </summary>
        protected override void SetMaterial(IMaterialClass materialClass)
        {
            base.SetMaterial(materialClass);
            _weld?.MaterialClass.SetFromMaterial(materialClass);
        }

        /// <summary>
        /// The scan range is centred on zero: a 300 mm length gives -150 to 150.
        /// </summary>
        public override double GetMinimumScanOffset()
        {
            return -GetScanOffsetLimit() / 2.0;
        }

        public override double GetMaximumScanOffset()
        {
            return GetScanOffsetLimit() / 2.0;
        }

        /// <summary>
        /// The index range is centred the same way on the width: a 300 mm width gives -150 to 150.
        /// </summary>
        public override double GetMinimumIndexOffset()
        {
            return -GetIndexOffsetLimit() / 2.0;
        }

        public override double GetMaximumIndexOffset()
        {
            return GetIndexOffsetLimit() / 2.0;
        }

        /// <summary>
        /// Offset steps reuse the resolution of the matching dimension value, width for index and
        /// length for scan.
        /// </summary>
        public override double GetIndexOffsetResolution()
        {
            return Width.Resolution;
        }

        public override double GetScanOffsetResolution()
        {
            return Length.Resolution;
        }

        /// <summary>
        /// The X and Y coordinates stay 0 while Z is half the thickness in millimetres.
        /// </summary>
        public override Point GetCentroid()
        {
            return new Point(0.0, 0.0, GeometryUtils.ValueIn(Thickness, UnitType.Millimeter) / 2);
        }

        /// <summary>
        /// A flat plate's surface between two points does not depend on depth, so it is the plain
        /// distance between them.
        /// </summary>
        public override double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters)
        {
            return Math.Abs(secondPointInMeters - firstPointInMeters);
        }

        private double GetScanOffsetLimit()
        {
            return _length.Value;
        }

        private double GetIndexOffsetLimit()
        {
            return _width.Value;
        }

        private void OnCounterboreGeometryChanged()
        {
            UpdateGeometry();
        }

        public PlateSetup ExtractSetup() // Returned structure should be serializable to get Json
        {
            return ExtractSetup(this);
        }

        /// <summary>
        /// This is the thickness in millimetres, read straight from the backing field.
        /// </summary>
        public override double GetDepth()
        {
            return _thicknessValue;
        }

        /// <summary>
        /// Returns null for a null plate. Weld and counterbores go through their own ExtractSetup
        /// helpers, so their null handling is theirs.
        /// </summary>
        internal static PlateSetup ExtractSetup(IPlate plate)
        {
            return plate == null ? null : new PlateSetup
            {
                Material = MaterialConvert.ConvertMaterialClassToSetup(plate.MaterialClass),
                Thickness = plate.Thickness.Value,
                Length = plate.Length.Value,
                Width = plate.Width.Value,
                Weld = Minoza.BusinessCore.Specimen.Weld.ExtractSetup(plate.Weld),
                Counterbores = CounterboresDictionnary.ExtractSetup(plate.Counterbores)
            };
        }

        /// <summary>
        /// This overload receives the already-measured segment length and returns it unchanged,
        /// ignoring depth.
        /// </summary>
        public double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double segmentDistanceInMeters)
        {
            return segmentDistanceInMeters; // Plats diffère des cylindres en ce que ce n'est pas le diamètre qui est utilisé dans le calcul​
        }

        /// <summary>
        /// Both members are exposed straight from the counterbore dictionary.
        /// </summary>
        public IObservableValue<bool> HasCounterbore => _counterboresDictionnary.HasCounterbore;

        public IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores => _counterboresDictionnary.Counterbores;
    }
}
