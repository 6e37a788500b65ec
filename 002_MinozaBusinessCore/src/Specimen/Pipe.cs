/*
 * Models a pipe, or a curved plate when the angular opening is below 360 degrees, as a set of
 * editable, range-checked values (radii, thickness, length, angular opening, scan orientation,
 * weld flag) that each read a private field and write it through a dedicated setter. Each setter
 * keeps inner radius, outer radius and thickness consistent, moves any weld to the new dimensions
 * and then rebuilds the geometry. UpdateGeometry builds the inspection shape in millimetres and
 * the volumetric shape in metres; the scan/index offset limits, centroid and defect surface are
 * read from these values and shapes. A weld, while present, mirrors the pipe material through
 * event subscriptions. ExtractSetup and ApplyDefaultSetup convert between the live pipe and a
 * PipeSetup.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
using FoundationCLI.Geometry3D;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Class that represents a pipe
    /// </summary>
    public class Pipe : Part, IPipe
    {
        /// <summary>
        /// The default pipe
        /// </summary>
        public static readonly PipeSetup DefaultPipe = new PipeSetup
        {
            Material = DefaultMaterial,
            InnerRadius = 140,
            OuterRadius = 150,
            Length = 300,
            AngularOpening = MaximumAngularOpening,
            ScanOrientation = Minoza.BusinessCore.Setup.Enums.ScanOrientation.Circumferential,
            Weld = null,
        };

        /// <summary>
        /// Default curved plate setup
        /// </summary>
        public static readonly PipeSetup DefaultCurvedPlate = new PipeSetup
        {
            Material = DefaultMaterial,
            InnerRadius = 135,
            OuterRadius = 150,
            Length = 300,
            AngularOpening = MaximumAngularOpening / 6,
            ScanOrientation = Minoza.BusinessCore.Setup.Enums.ScanOrientation.Circumferential,
            Weld = null,
        };

        /// <summary>
        /// Backing fields for the exposed values: the value objects read them through getter
        /// lambdas, and the setters below write them directly, so one setter can change several
        /// dimensions at once.
        /// </summary>
        private double _thicknessValue;
        /// <summary>
        /// Together with _outerRadiusValue and _thicknessValue this keeps outer = inner + thickness
        /// after every setter, apart from where the min/max clamps apply.
        /// </summary>
        private double _innerRadiusValue;
        private double _outerRadiusValue;
        /// <summary>
        /// Decides which weld update, position converter and shape generator are used; every setter
        /// that touches the weld branches on it.
        /// </summary>
        private Minoza.Model.Specimen.ScanOrientation _scanOrientationValue;
        private double _angularOpeningValue;
        private double _lengthValue;
        /// <summary>
        /// Only assigned through the Weld property, except where ApplyDefaultSetup goes through
        /// SetHasWeld(false), so material subscriptions stay paired with the weld.
        /// </summary>
        private Weld _weldValue;

        /// <summary>
        /// Minimal inner radius in mm
        /// </summary>
        public const double MinimalInnerRadius = 0.05;

        /// <summary>
        /// Maximal outer radius in mm
        /// </summary>
        public const double MaximalOuterRadius = 500000;

        /// <summary>
        /// Minimal thickness in mm
        /// </summary>
        public const double MinimalThickness = 0.05;

        /// <summary>
        /// Maximal inner radius in mm
        /// </summary>
        public const double MaximalInnerRadius = 499999.95;

        /// <summary>
        /// Minimal outer radius in mm
        /// </summary>
        public const double MinimalOuterRadius = 0.1;

        /// <summary>
        /// Maximal thickness in mm
        /// </summary>
        public const double MaximalThickness = 499999.95;

        /// <summary>
        /// The minimal length in mm
        /// </summary>
        public const double MinimalLength = 0.1;

        /// <summary>
        /// The maximal length in mm
        /// </summary>
        public const double MaximalLength = 1e6;

        /// <summary>
        /// The minimum angular opening in degrees
        /// </summary>
        public const double MinimalAngularOpening = 0.05;
        
        /// <summary>
        /// The maximum angular opening
        /// </summary>
        public const double MaximumAngularOpening = 360;

        /// <summary>
        /// Value objects built once in the constructor; they call the private setters on write and
        /// read the backing fields on each get.
        /// </summary>
        private readonly BoundedValue<double> _thickness;
        private readonly BoundedValue<double> _innerRadius;
        private readonly BoundedValue<double> _outerRadius;
        private readonly BoundedValue<double> _angularOpening;
        private readonly ChoiceValue<Minoza.Model.Specimen.ScanOrientation> _scanOrientation;
        private readonly BoundedValue<double> _length;
        /// <summary>
        /// Has no backing field: its value is derived from Weld != null, and writing it creates or
        /// drops a weld through SetHasWeld.
        /// </summary>
        private readonly ObservableValue<bool> _hasWeld;
        /// <summary>
        /// Its GeometryChanged event is routed to UpdateGeometry so counterbore edits rebuild the
        /// shapes.
        /// </summary>
        private readonly CounterboresDictionnary _counterboresDictionnary;
        /// <summary>
        /// Built last in the constructor, so it is null while the earlier setup steps run;
        /// SetThickness checks for that.
        /// </summary>
        private readonly Minoza.BusinessCore.Specimen.Plate _plate;

        /// <summary>
        /// Pipe wall thickness in millimeter
        /// </summary>
        public IBoundedValue<double> Thickness => _thickness;

        /// <summary>
        /// Pipe inner radius in mm
        /// </summary>
        public IBoundedValue<double> InnerRadius => _innerRadius;

        /// <summary>
        /// Pipe outer radius in mm
        /// </summary>
        public IBoundedValue<double> OuterRadius => _outerRadius;

        /// <summary>
        /// Pipe angular opening in degree
        /// </summary>
        public IBoundedValue<double> AngularOpening => _angularOpening;

        /// <summary>
        /// Pipe scan orientation
        /// </summary>
        public IChoiceValue<Minoza.Model.Specimen.ScanOrientation> ScanOrientation =>_scanOrientation;
        
        /// <summary>
        /// Pipe length along the scan axis in mm
        /// </summary>
        public IBoundedValue<double> Length => _length;

        /// <summary>
        /// Pipe has weld property
        /// </summary>
        public IObservableValue<bool> HasWeld => _hasWeld;

        /// <summary>
        /// Explicit interface implementation that exposes the concrete weld as IWeld.
        /// </summary>
        IWeld IPipe.Weld => Weld;

        /// <summary>
        /// Pipe has counterbore property
        /// </summary>
        public IObservableValue<bool> HasCounterbore => _counterboresDictionnary.HasCounterbore;

        /// <summary>
        /// Pay attention, you cannot modify a counterbore once defined
        /// </summary>
        public IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores => _counterboresDictionnary.Counterbores;

        /// <summary>
        /// Plate associated
        /// </summary>
        public Minoza.BusinessCore.Specimen.IPlate Plate => _plate;

        /// <summary>
        /// Get the angular opening as circumference for this pipe
        /// </summary>
        public double AngularOpeningCircumference => 2 * Math.PI * OuterRadius.Value * AngularOpening.Value / MaximumAngularOpening;

        /// <summary>
        /// The possibly existing weld at the surface of the pipe. May be null
        /// </summary>
        public Weld Weld
        {
            // Null when the pipe has no weld, which is also what HasWeld reports.
            get => _weldValue;
            // Swapping welds first detaches the old subscriptions and then attaches new ones, so
            // the pipe material handlers are registered at most once whichever weld is current.
            set
            {
                // unsubscribe to material changes
                if (_weldValue != null)
                {
                    // Runs before the field changes so that the handlers registered for the
                    // previous weld are removed.
                    UnsubscribeToMaterialChanges();
                }
                
                // Assigning null here leaves the pipe without material subscriptions.
                _weldValue = value;
                
                // subscribe to material changes
                if (_weldValue != null)
                {
                    // From now on any pipe material change is copied to the new weld.
                    SubscribeToMaterialChanges();
                }
            }
        }
        /// <summary>
        /// Volumetric position converter
        /// </summary>
        public IVolumetricPositionConverter VolumetricPositionConverter { get; private set; }
            = new VolumetricPositionConverter();

        /// <summary>
        /// Default constructor, default pipe setup is used to define pipe parameters
        /// </summary>
        /// <param name="readOnly">Whether to allow modification</param>
        public Pipe(bool readOnly = true) : this(DefaultPipe, readOnly)
        {
        }

        /// <summary>
        /// Pipe copy constructor. All parameters are copied from the given pipe
        /// Values owned by the 'source' pipe will not be exposed by this pipe
        /// </summary>
        /// <param name="pipe">Pipe to copy parameters</param>
        /// <param name="readOnly">Whether to allow modification</param>
        public Pipe(IPipe pipe, bool readOnly = true) : this(ExtractSetup(pipe), readOnly)
        {
        }

        /// <summary>
        /// Pipe constructor. All parameters are copied from the given pipe setup
        /// </summary>
        /// <param name="pipeSetup">Pipe setup to extract data</param>
        /// <param name="readOnly">Whether to allow modification</param>
        internal Pipe(PipeSetup pipeSetup, bool readOnly) : base(pipeSetup.Material, readOnly)
        {
            // value initialization
            _thicknessValue = pipeSetup.OuterRadius - pipeSetup.InnerRadius;
            // Each builder binds a getter on the backing field and a private setter, applies the
            // constant range, the read-only flag and the unit. Thickness is derived from the
            // setup: 150 - 140 gives 10 mm for DefaultPipe.
            _thickness = new BoundedValueBuilder<double>()
                .SetValue(() => _thicknessValue, SetThickness)
                .SetFullBoundary(MinimalThickness, MaximalThickness)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
            // The backing field is assigned before its value object is built, so the getter lambda
            // reads the setup value from the start.
            _innerRadiusValue = pipeSetup.InnerRadius;
            _innerRadius = new BoundedValueBuilder<double>()
                .SetValue(() => _innerRadiusValue, SetInnerRadius)
                .SetFullBoundary(MinimalInnerRadius,MaximalInnerRadius)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
            // The setup radii are copied as given; the range of each value object is enforced by
            // the builder and not re-checked here.
            _outerRadiusValue = pipeSetup.OuterRadius;
            _outerRadius = new BoundedValueBuilder<double>()
                .SetValue(() => _outerRadiusValue, SetOuterRadius)
                .SetFullBoundary(MinimalOuterRadius, MaximalOuterRadius)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
            // The setup uses its own ScanOrientation enum, so it is converted to the model enum
            // stored here.
            _scanOrientationValue = SetupEnumsConverter.Convert(pipeSetup.ScanOrientation);
            // Only Axial and Circumferential can be chosen; UpdateGeometry throws for any other
            // value.
            _scanOrientation = new ChoiceValueBuilder<Minoza.Model.Specimen.ScanOrientation>()
                .SetAvailableItemsLocal(new List<Minoza.Model.Specimen.ScanOrientation>
                {
                    Minoza.Model.Specimen.ScanOrientation.Axial, 
                    Minoza.Model.Specimen.ScanOrientation.Circumferential
                })
                .SetValue(()=>_scanOrientationValue, SetScanOrientation)
                .SetReadOnly(readOnly)
                .BuildResult();
            // Bounded from 0.05 to 360 degrees; DefaultPipe uses 360 and DefaultCurvedPlate 360 /
            // 6 = 60.
            _angularOpeningValue = pipeSetup.AngularOpening;
            _angularOpening = new BoundedValueBuilder<double>()
                .SetValue(()=>_angularOpeningValue, SetAngularOpening)
                .SetFullBoundary(MinimalAngularOpening, MaximumAngularOpening)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Degree)
                .BuildResult();
            // Length is the extent along the scan axis, bounded from 0.1 mm to 1e6 mm.
            _lengthValue = pipeSetup.Length;
            _length = new BoundedValueBuilder<double>()
                .SetValue(() =>_lengthValue, SetLength)
                .SetFullBoundary(MinimalLength, MaximalLength)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
            // The getter reads the Weld property, so HasWeld follows weld creation and removal
            // without storing its own state.
            _hasWeld = new ObservableValueBuilder<bool>()
                .SetValue(()=> Weld != null, SetHasWeld)
                .SetReadOnly(readOnly)
                .BuildResult();
            // A weld from the setup is created with the dimensions already computed above, using
            // the axial factory (length, outer radius) or the circumferential one (outer radius,
            // angular opening). Assigning it through Weld subscribes it to material changes.
            if (pipeSetup.Weld != null)
            {
                Weld = _scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Axial ? Minoza.BusinessCore.Specimen.Weld.CreateForAxialPipe(pipeSetup.Weld, _thicknessValue, 
                    _lengthValue, _outerRadiusValue, readOnly) : Minoza.BusinessCore.Specimen.Weld.CreateForCircumferentialPipe(pipeSetup.Weld, 
                    _thicknessValue, _outerRadiusValue, _angularOpeningValue, readOnly);
            }

            // counterbore
            _counterboresDictionnary = new CounterboresDictionnary(pipeSetup.Counterbores, readOnly);
            // Subscribed after the dictionary exists; edits to its counterbores then trigger
            // UpdateGeometry.
            _counterboresDictionnary.GeometryChanged += OnCounterboreGeometryChanged;

            // additional update
            SetScanOrientation(_scanOrientationValue);

            // plate
            _plate = CreatePlateForPipe(readOnly);
        }

        /// <summary>
        /// Gets the minimum scan offset
        /// </summary>
        public override double GetMinimumScanOffset()
        {
            // The scan range is centred on zero: for a circumferential pipe with outer radius 150
            // mm the limit is 2 * π * 150 ≈ 942.48 mm, so offsets run from about -471.24 to 471.24
            // mm.
            return -GetScanOffsetLimit()/2;
        }

        /// <summary>
        /// Gets the maximum scan offset
        /// </summary>
        public override double GetMaximumScanOffset()
        {
            return GetScanOffsetLimit() / 2;
        }

        /// <summary>
        /// Gets the minimum index offset
        /// </summary>
        public override double GetMinimumIndexOffset()
        {
            // Mirrors the scan range: the index axis uses the perimeter only for an axial pipe,
            // otherwise PipeBarDefaultLength, halved on each side of zero.
            return -GetIndexOffsetLimit() / 2;
        }

        /// <summary>
        /// Gets the maximum index offset
        /// </summary>
        public override double GetMaximumIndexOffset()
        {
            return GetIndexOffsetLimit() / 2;
        }

        /// <summary>
        /// Gets the index offset resolution
        /// </summary>
        public override double GetIndexOffsetResolution()
        {
            // Index steps follow the outer radius resolution because the index limit can be a
            // perimeter computed from that radius.
            return OuterRadius.Resolution;
        }

        /// <summary>
        /// Get the scan offset resolution
        /// </summary>
        public override double GetScanOffsetResolution()
        {
            // Scan steps follow the resolution of the length value.
            return Length.Resolution;
        }

        /// <summary>
        /// Get the centroid
        /// </summary>
        /// <returns>the centroid expressed in meters</returns>
        public override Point GetCentroid()
        {
            // The volumetric shape is built in metres, so the centroid of its first cylindrical
            // surface is in metres too.
            return ShapeForVolumetry.CylindricalSurfaces.First().Centroid;
        }

        #region internal methods
        /// <summary>
        /// The companion plate takes the pipe thickness with the default material and a fixed 300 ×
        /// 300 size, and receives a default weld setup only when the pipe already has a weld.
        /// </summary>
        private Plate CreatePlateForPipe(bool readOnly)
        {
            PlateSetup plateSetup = new PlateSetup
            {
                Material = DefaultMaterial,
                Thickness = Thickness.Value,
                Length = 300,
                Width = 300,
            };

            // Reads HasWeld, which reflects the weld created earlier in the constructor.
            if (_hasWeld.Value)
            {
                plateSetup.Weld = new WeldSetup();
            }

            // Later thickness changes reach this plate through SetThickness, which writes its
            // Thickness value.
            return new Plate(plateSetup, readOnly);
        }
        /// <summary>
        /// For a circumferential scan the scan axis goes around the pipe, so its extent is the
        /// outer perimeter; otherwise it is PipeBarDefaultLength.
        /// </summary>
        private double GetScanOffsetLimit()
        {
            if (Minoza.Model.Specimen.ScanOrientation.Circumferential == ScanOrientation.Value)
            {
                return OuterRadius.Value * 2 * Math.PI; // this gives a perimeter expressed in mm
            }

            return PipeBarDefaultLength;
        }
        /// <summary>
        /// Swaps the two cases of GetScanOffsetLimit: with an axial scan the index axis goes around
        /// the pipe.
        /// </summary>
        private double GetIndexOffsetLimit()
        {
            if (ScanOrientation.Value == Minoza.Model.Specimen.ScanOrientation.Axial)
            {
                return OuterRadius.Value * 2 * Math.PI; // this gives a perimeter expressed in mm
            }

            return PipeBarDefaultLength;
        }
        /// <summary>
        /// Keeps thickness fixed and moves the outer radius. Example: thickness 10, inner set to
        /// 145 gives outer 155, thickness 10. Near the top, inner 499995 gives outer min(500005,
        /// 500000) = 500000, so thickness drops to 5.
        /// </summary>
        private void SetInnerRadius(double innerRadius)
        {
            // Outer radius and thickness are rewritten through their fields rather than their
            // value objects, so both are wrapped in NotifyIfObservableValueChanged scopes for the
            // duration of the change.
            using (new NotifyIfObservableValueChanged<double>(_outerRadius))
            using (new NotifyIfObservableValueChanged<double>(_thickness))
            {
                // The field is written directly; the range check has already been applied by the
                // caller's value object.
                _innerRadiusValue = innerRadius;

                // assume _thickness is constant
                _outerRadiusValue = Math.Min(_innerRadiusValue + _thicknessValue, MaximalOuterRadius);
                // The thickness is recomputed from the clamped outer radius and kept at 0.05 mm or
                // more.
                _thicknessValue = Math.Max(_outerRadiusValue - _innerRadiusValue, MinimalThickness);

                // The weld is refitted to the new outer radius using the factory parameters of the
                // current orientation.
                if (_scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Axial)
                {
                    _weldValue?.SetForAxialPipe(_lengthValue, _outerRadiusValue);
                }
                else
                {
                    _weldValue?.SetForCircumferentialPipe(_outerRadiusValue, _angularOpeningValue);
                }

                // Weld height is set to the thickness recomputed above.
                UpdateWeldHeight();
            }

            // Called after the notification scopes end, so the shapes are rebuilt once the
            // dependent values are final.
            UpdateGeometry();
        }
        /// <summary>
        /// Keeps thickness fixed and moves the inner radius. Example: thickness 10, outer set to
        /// 160 gives inner 150. With outer 5, inner is clamped to 0.05 and thickness becomes 4.95.
        /// </summary>
        private void SetOuterRadius(double outerRadius)
        {
            using (new NotifyIfObservableValueChanged<double>(_innerRadius))
            using (new NotifyIfObservableValueChanged<double>(_thickness))
            {
                _outerRadiusValue = outerRadius;

                // assume _thickness is constant
                _innerRadiusValue = Math.Max(_outerRadiusValue - _thicknessValue, MinimalInnerRadius);
                // Recomputed because the clamp on the inner radius can make the previous thickness
                // impossible.
                _thicknessValue = Math.Max(_outerRadiusValue - _innerRadiusValue, MinimalThickness);

                // Applies the possibly reduced thickness to the weld height before the weld is
                // refitted.
                UpdateWeldHeight();
                if (_scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Axial)
                {
                    // weld inner radius shall be updated to new value
                    _weldValue?.SetForAxialPipe(_lengthValue, _outerRadiusValue);
                }
                else
                {
                    // weld inner radius shall be updated to new value
                    _weldValue?.SetForCircumferentialPipe(_outerRadiusValue, _angularOpeningValue);
                }
            }

            UpdateGeometry();
        }
        /// <summary>
        /// Holds the outer radius and moves the inner radius. Example: outer 150, thickness 20
        /// gives inner 130; thickness 200 first raises outer to 200.05 so that inner ends at 0.05.
        /// </summary>
        private void SetThickness(double thickness)
        {
            // The field must hold the new thickness before SetInnerRadius runs, because that
            // method treats the thickness as constant.
            _thicknessValue = thickness;
            // Null only during construction, before CreatePlateForPipe has run.
            if (_plate != null)
            {
                _plate.Thickness.Value = thickness;
            }
            using (new NotifyIfObservableValueChanged<double>(this._innerRadius))
            using (new NotifyIfObservableValueChanged<double>(this._outerRadius))
            {
                // Raises the outer radius when needed so that the inner radius left over is at
                // least the minimum.
                _outerRadiusValue = Math.Max(_outerRadiusValue, _thicknessValue + MinimalInnerRadius);
                // Delegates the radius update, weld refit, weld height and a geometry rebuild; the
                // outer radius it recomputes equals the one set just above unless the maximum
                // clamp applies.
                SetInnerRadius(_outerRadiusValue - thickness);
            }

            // Rebuilds the shapes again after the notification scopes have ended.
            UpdateGeometry();
        }

        /// <summary>
        /// Also run by the constructor and by ApplyDefaultSetup so that the converter, weld and
        /// shapes match the stored orientation.
        /// </summary>
        private void SetScanOrientation(Minoza.Model.Specimen.ScanOrientation scanOrientation)
        {
            _scanOrientationValue = scanOrientation;

            if (scanOrientation == Minoza.Model.Specimen.ScanOrientation.Axial)
            {
                // Axial pipes get a converter built around this pipe; circumferential ones use the
                // generic converter.
                VolumetricPositionConverter = new AxialPipeVolumetricPositionConverter(this);

                // The axial weld is sized from length and outer radius; the circumferential one
                // from outer radius and angular opening.
                _weldValue?.SetForAxialPipe(_lengthValue, _outerRadiusValue);
            }
            else // circumferential
            {
                VolumetricPositionConverter = new VolumetricPositionConverter();

                _weldValue?.SetForCircumferentialPipe(_outerRadiusValue, _angularOpeningValue);
            }

            // update inner geometry
            UpdateGeometry();
        }
        /// <summary>
        /// The weld depends on the angular opening only in circumferential orientation, so an axial
        /// weld is left as it is.
        /// </summary>
        private void SetAngularOpening(double angularOpening)
        {
            _angularOpeningValue = angularOpening;

            if (_scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Circumferential)
            {
                _weldValue?.SetForCircumferentialPipe(_outerRadiusValue, angularOpening);
            }

            UpdateGeometry();
        }
        /// <summary>
        /// Length only affects an axial weld; a circumferential weld is left as it is.
        /// </summary>
        private void SetLength(double length)
        {
            _lengthValue = length;

            if (_scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Axial)
            {
                _weldValue?.SetForAxialPipe(length, _outerRadiusValue);
            }

            UpdateGeometry();
        }

        /// <summary>
        /// The weld always spans the full wall, so its height tracks the current thickness; without
        /// a weld nothing happens.
        /// </summary>
        private void UpdateWeldHeight()
        {
            if (_weldValue != null)
            {
                _weldValue.Height.Value = _thicknessValue;
            }
        }
        #region has weld properties
        /// <summary>
        /// The weld is created from the current dimensions for the current orientation, is always
        /// editable whatever the pipe's read-only flag, and starts with a copy of the pipe
        /// material.
        /// </summary>
        private void SetHasWeld(bool hasWeld)
        {
            if (hasWeld)
            {
                Weld = _scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Axial ? Minoza.BusinessCore.Specimen.Weld.CreateForAxialPipe(_thicknessValue, _lengthValue,
                    _outerRadiusValue, false) : Minoza.BusinessCore.Specimen.Weld.CreateForCircumferentialPipe(_thicknessValue, _outerRadiusValue, _angularOpeningValue, false);
                // Weld here is already set, so this copy follows the material subscriptions
                // registered by the Weld setter.
                Weld.MaterialClass.SetFromMaterial(MaterialClass);
            }
            else
            {
                // Dropping the weld unsubscribes the material handlers and resets the thickness,
                // inner radius and outer radius bounds to the class constants.
                Weld = null;
                _thickness.Minimum = MinimalThickness;
                _innerRadius.Maximum = MaximalInnerRadius;
                _outerRadius.Minimum = MinimalOuterRadius;
            }
            // Runs in both cases because weld presence changes the width passed to the
            // circumferential shapes.
            UpdateGeometry();
        }
        /// <summary>
        /// Registers the same handler on seven pipe material values, so any of them changing is
        /// copied to the weld; it must stay symmetric with UnsubscribeToMaterialChanges.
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
        /// <summary>
        /// Removes exactly the seven registrations made by SubscribeToMaterialChanges; the Weld
        /// setter calls it while the old weld is still set.
        /// </summary>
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
        /// Copies the whole pipe material to the weld; the handler is only registered while a weld
        /// is set, so _weldValue is not null here.
        /// </summary>
        private void OnThisMaterialChangedUpdateWeldMaterial(object sender, EventArgs eventArgs)
        {
            _weldValue.MaterialClass.SetFromMaterial(MaterialClass);
        }
        #endregion

        /// <summary>
        /// Builds two shapes from the current fields: the inspection shape in millimetres with the
        /// real length and angular opening, stored in Shape, and the volumetric shape in metres
        /// with LargeValueForVolumetricShape in place of the length.
        /// </summary>
        private void UpdateGeometry()
        {
            // Returns early while the radius value objects are not yet built, so setters that run
            // before the end of the constructor do nothing here.
            if (_innerRadius == null || _outerRadius == null)
            {
                return;
            };

            ISolid shapeForInspection;

            // Millimetres to metres: an inner radius of 140 mm gives 0.14 m.
            double innerRadiusForVolumetry = _innerRadiusValue / 1000; // expressed in meters
            double outerRadiusForVolumetry = _outerRadiusValue / 1000; // expressed in meters

            double length = Length.Value; // expressed in mm

            if (ScanOrientation.Value == Minoza.Model.Specimen.ScanOrientation.Circumferential)
            {
                // With a weld the width argument is 0; without one it is half the length, e.g. 300
                // mm gives 150 mm, or 0.15 m for the volumetric shape.
                double widthModifiedByWeldPresence = _hasWeld.Value ? 0 : _lengthValue / 2;
                double widthModifiedByWeldPresenceInMeter = widthModifiedByWeldPresence / 1000;

                // The circumferential pipe is generated along Y, with the angular opening deciding
                // how much of the ring is built.
                shapeForInspection = ShapeGenerator.GenerateYOrientedPipeShape(_innerRadiusValue,
                    _outerRadiusValue, length, AngularOpening.Value, widthModifiedByWeldPresence, 0);

                ShapeForVolumetry = ShapeGenerator.GenerateYOrientedPipeShape(
                    innerRadiusForVolumetry,
                    outerRadiusForVolumetry,
                    LargeValueForVolumetricShape,
                    widthModifiedByWeldPresenceInMeter, 0);
            }
            else if (ScanOrientation.Value == Minoza.Model.Specimen.ScanOrientation.Axial)
            {
                // The axial case always uses half the length as width, whether or not a weld is
                // present: 300 mm gives 150 mm and 0.15 m.
                double widthInMm = _lengthValue/2;
                double widthInMeter = widthInMm/1000;

                // The axial pipe is generated along X with the same radii, length and angular
                // opening as the circumferential case.
                shapeForInspection = ShapeGenerator.GenerateXOrientedPipeShape(_innerRadiusValue,
                    _outerRadiusValue, length, AngularOpening.Value,widthInMm, 0);

                ShapeForVolumetry = ShapeGenerator.GenerateXOrientedPipeShape(
                    innerRadiusForVolumetry,
                    outerRadiusForVolumetry,
                    LargeValueForVolumetricShape,
                    widthInMeter, 0);
            }
            else
            {
                // Only reached if the orientation holds a value outside the two offered choices.
                throw new NotSupportedException("Invalid scan orientation");
            }

            // Only the inspection shape goes through Shape.SetValue; the volumetric shape is
            // assigned to its property directly.
            Shape.SetValue(shapeForInspection);
        }

        /// <summary>
        /// Set the pipe and weld materials and update associated size restrictions
        /// </summary>
        protected override void SetMaterial(IMaterialClass material)
        {
            // The base class applies the pipe material first; the weld then receives a copy of the
            // same material.
            base.SetMaterial(material);
            
            // the weld has the same material as the pipe
            _weldValue?.MaterialClass.SetFromMaterial(material);
        }

        /// <summary>
        /// Calculates the defect surface at a given depth between two given points
        /// </summary>
        /// <param name="depthInMeters">Defect depth in meters</param>
        /// <param name="firstPointInMeters">First point</param>
        /// <param name="secondPointInMeters">Second point</param>
        /// <returns>The calculated surface in sq.m.</returns>
        public override double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters)
        {
            // Away from axial orientation the two points are read as an arc on the outer surface:
            // the length is scaled by (R - depth) / R. Example: R = 0.15 m, points 0.03 m apart,
            // depth 0.01 m gives 0.03 / 0.15 * 0.14 = 0.028.
            if (ScanOrientation.Value != Minoza.Model.Specimen.ScanOrientation.Axial)
            {
                return Math.Abs(secondPointInMeters - firstPointInMeters) / GeometryUtils.ValueIn(OuterRadius, UnitType.Meter) * (GeometryUtils.ValueIn(OuterRadius, UnitType.Meter) - depthInMeters);
            }
            // In axial orientation the two points lie along the straight axis, so depth does not
            // change the distance.
            return Math.Abs(secondPointInMeters - firstPointInMeters);
        }

        /// <summary>
        /// Counterbore changes alter the shape, so they trigger the same rebuild as a dimension
        /// change.
        /// </summary>
        private void OnCounterboreGeometryChanged()
        {
            UpdateGeometry();
        }

        /// <summary>
        /// Only flyweight data should be extracted. Data from external classes should not be extracted
        /// </summary>
        public PipeSetup ExtractSetup()
        {
            // Delegates to the static overload with this pipe as the source.
            return ExtractSetup(this);
        }

        /// <summary>
        /// Returns the depth of the curve, in mm
        /// </summary>
        /// <returns></returns>
        public override double GetDepth()
        {
            // Circumferential pipes report the wall thickness in mm; axial ones throw.
            if (_scanOrientationValue == Minoza.Model.Specimen.ScanOrientation.Circumferential)
            {
                return _thicknessValue;
            }
            else
            {
                throw new NotSupportedException($"Depth is not supported for other orientation than Circumferential, current is {ScanOrientation.Value}");
            }            
        }

        /// <summary>
        /// Returns null for a null pipe. Thickness is not stored because it follows from the two
        /// radii; material, weld and counterbores are converted by their own ExtractSetup or
        /// conversion helpers.
        /// </summary>
        internal static PipeSetup ExtractSetup(IPipe pipe)
        {
            if (null == pipe)
            {
                return null;
            }

            return new PipeSetup
            {
                Material = MaterialConvert.ConvertMaterialClassToSetup(pipe.MaterialClass),
                InnerRadius = pipe.InnerRadius.Value,
                OuterRadius = pipe.OuterRadius.Value,
                Length = pipe.Length.Value,
                AngularOpening = pipe.AngularOpening.Value,
                ScanOrientation = SetupEnumsConverter.Convert(pipe.ScanOrientation.Value),
                Weld = Minoza.BusinessCore.Specimen.Weld.ExtractSetup(pipe.Weld),
                Counterbores = CounterboresDictionnary.ExtractSetup(pipe.Counterbores),
            };
        }

        /// <summary>
        /// Resets the dimensions to the setup with no weld. The fields are written directly, so the
        /// range clamps and setter cascades are skipped and only the scan orientation is wrapped in
        /// a notification scope. Material, counterbores and the plate are not changed.
        /// </summary>
        internal void ApplyDefaultSetup(PipeSetup pipeSetup)
        {            
            // Runs first so the weld is removed and the radius and thickness bounds are reset
            // before the new dimensions are written.
            SetHasWeld(false);
            _outerRadiusValue = pipeSetup.OuterRadius;
            _innerRadiusValue = pipeSetup.InnerRadius;
            // Thickness is derived the same way as in the constructor: outer minus inner.
            _thicknessValue = pipeSetup.OuterRadius - pipeSetup.InnerRadius;
            _lengthValue = pipeSetup.Length;
            _angularOpeningValue = pipeSetup.AngularOpening;
            using (new NotifyIfObservableValueChanged<Minoza.Model.Specimen.ScanOrientation>(_scanOrientation))
            {
                // Runs the orientation setter so the converter and shapes follow the new fields;
                // it also calls UpdateGeometry itself.
                SetScanOrientation(SetupEnumsConverter.Convert(pipeSetup.ScanOrientation));
            }

            // Rebuilds the shapes once more from the values written above.
            UpdateGeometry();
        }
        #endregion
    }
}
