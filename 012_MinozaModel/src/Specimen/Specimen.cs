/*
 * Keeps an editable specimen model (part type, material, plate, pipe, bar, weld and overlay
 * geometry) in two-way sync with an observable business specimen. Each part kind owns its own
 * business specimen, and choosing or editing a part assigns that object into the shared observable
 * value inside a scope that locks the synchronized solids' notifications and sets a flag. The flag
 * makes the matching ValueChanged echo a no-op, while changes from elsewhere clone the business
 * specimen into the active part model and re-resolve the catalog material. The constructor needs
 * its initializers in their listed order, and AttachToBusiness and DetachFromBusiness pause and
 * resume the sync.
 */
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.MaterialDataSource;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Specimen
{
    using PartTypes = PartType;

    public sealed class Specimen : IInternalSpecimen
    {
        /// <summary>
        /// Part type used until the first sync from the business specimen overwrites it.
        /// </summary>
        private const PartType DefaultPartType = PartTypes.Plate;
        /// <summary>
        /// Catalog key looked up in the model materials to pick the starting material.
        /// </summary>
        private const string DefaultMaterial = "Steel_Mild";

        /////////////////////////////////////////////////
        ////                                         ////
        ////                 Properties              ////
        ////                                         ////
        /////////////////////////////////////////////////
        #region Properties

        private readonly ChoiceValue<PartType> _partTypeValue;
        /// <summary>
        /// Built over _partTypeValue, which reads _partType and writes through SetPartType, so a
        /// user choice also pushes the active part to the business specimen.
        /// </summary>
        private readonly ChoiceProperty<PartType> _partTypeProperty;
        /// <summary>
        /// In Pipes, the part type is defined by the curved surface
        /// </summary>
        private PartType _partType;
        public IChoiceProperty<PartType> PartType
        {
            get
            {
                return _partTypeProperty;
            }
        }

        /// <summary>
        /// Catalog entry currently selected, matched by key against the business material class on
        /// every sync from business.
        /// </summary>
        private Material _material;
        /// <summary>
        /// Single editable material whose values are copied into the plate, pipe and bar business
        /// material classes whenever it changes.
        /// </summary>
        private readonly Material _currentMaterial;
        /// <summary>
        /// Catalog built from the material source, used as the choice list and disposed one by one
        /// in Dispose.
        /// </summary>
        private readonly IReadOnlyList<Material> _modelMaterials;
        private readonly ChoiceProperty<IMaterial> _materialProperty;
        private readonly ChoiceValue<IMaterial> _materialValue;
        public IChoiceProperty<IMaterial> Material
        {
            get
            {
                return _materialProperty;
            }
        }
        public IMaterial CurrentMaterial
        {
            get
            {
                return _currentMaterial;
            }
        }

        private readonly Plate _plate;
        public IPlate Plate
        {
            get
            {
                return _plate;
            }
        }

        private readonly Pipe _pipe;
        public IPipe Pipe
        {
            get
            {
                return _pipe;
            }
        }

        private readonly Bar _bar;
        public IBar Bar
        {
            get
            {
                return _bar;
            }
        }

        /* Geometry Reference */
        private readonly SynchronizedSpecimenSolid _synchronizedSpecimenSolid;
        public ITransformableSpecimenSolid Geometry
        {
            get
            {
                return _synchronizedSpecimenSolid;
            }
        }

        private readonly SynchronizedSpecimenWeldSolid _synchronizedWeldSolid;
        public ITransformableWeldSolid WeldGeometry
        {
            get
            {
                return _synchronizedWeldSolid;
            }
        }
        private readonly SynchronizedCustomWeldOverlaySolid _synchronizedCustomWeldOverlay;
        public ICustomWeldOverlay CustomWeldOverlay
        {
            get
            {
                return _synchronizedCustomWeldOverlay;
            }
        }

        /// <summary>
        /// True while the model is writing into the business specimen, so
        /// UpdateSpecimenFromBusiness ignores the change event that its own write raises.
        /// </summary>
        private bool _updatingBusinessFromModel;

        public bool IsPipeCurveOnPrimaryAxis
        {
            get
            {
                return _businessSpecimen.Value.IsPipeCurvedOnPrimaryAxis();
            }
        }

        public bool IsPipeCurveOnSecondaryAxis
        {
            get
            {
                return _businessSpecimen.Value.IsPipeCurvedOnSecondaryAxis();
            }
        }

        public bool IsAxial()
        {
            return _businessSpecimen.Value.IsAxial();
        }

        public bool IsPlateForPipe
        {
            get
            {
                return _businessSpecimen.Value.IsPlateForPipe;
            }
        }

        public bool HasWeld
        {
            get
            {
                return _businessSpecimen.Value.HasWeld;
            }
        }

        public IWeld Weld
        {
            get
            {
                // Pipe and curved plate share the pipe model, so both take its weld. Bar has no
                // weld and returns null. Any other part type throws.
                switch (PartType.Value)
                {
                    case PartTypes.Pipe:
                    case PartTypes.CurvedPlate:
                        return _pipe.Weld.Value;
                    case PartTypes.Bar:
                        return null;
                    case PartTypes.Plate:
                        return _plate.Weld.Value;
                    default:
                        throw new NotSupportedException("Specimen not supported");
                }
            }
        }

        /// <summary>
        /// Set from setups and SetSpecimenType. A reset to defaults clears it.
        /// </summary>
        public bool HasCustomWeldOverlay { get; private set; }

        #endregion Properties

        /////////////////////////////////////////////////
        ////                                         ////
        ////                 Constructor             ////
        ////                                         ////
        /////////////////////////////////////////////////
        #region Constructor
        private readonly DisposableComposite _disposables = new DisposableComposite();
        public Specimen(ISpecimenFactory specimenFactory, IObservableValue<Minoza.BusinessCore.Specimen.ISpecimen> businessSpecimen)
        {
            // Both dependencies are needed: the factory builds the default part specimens and the
            // observable value is what every sync reads and writes.
            _specimenFactory = specimenFactory ?? throw new ArgumentNullException("specimenFactory");
            _businessSpecimen = businessSpecimen ?? throw new ArgumentNullException("businessSpecimen");

            // The three synchronized solids follow the business specimen themselves and are only
            // added to the disposables at the end.
            _synchronizedSpecimenSolid = new SynchronizedSpecimenSolid(_businessSpecimen);
            _synchronizedWeldSolid = new SynchronizedSpecimenWeldSolid(_businessSpecimen);
            _synchronizedCustomWeldOverlay = new SynchronizedCustomWeldOverlaySolid(_businessSpecimen);

            // The order is required: the current material reads _material and _materialProperty
            // from InitializeMaterials, and each part initializer needs the factory set above.
            InitializePartType(out _partTypeProperty, out _partTypeValue);
            InitializeMaterials(out _materialSource, out _modelMaterials, out _materialProperty, out _materialValue);
            InitializeCurrentMaterial(out _currentMaterial);
            InitializePlate(out _plate);
            InitializePipe(out _pipe);
            InitializeBar(out _bar);

            // The first sync overwrites the default part type and material with what the business
            // specimen holds, then sets which part model is editable.
            UpdateSpecimenFromBusiness();
            UpdateAvailabilities();

            // Handlers are added only after the first sync, so building the model raises no change
            // handling.
            _businessSpecimen.ValueChanged += OnBusinessSpecimenValueChanged;
            _businessSpecimen.ReadOnlyChanged += OnBusinessSpecimenReadOnlyChanged;
            // Only the bar reports changes by event. Plate and pipe receive their configure
            // callbacks through their constructors.
            _bar.ConfigurationChanged += OnModelBarConfigurationChanged;
            _currentMaterial.MaterialChanged += OnCurrentMaterialChanged;

            _disposables.Add(_synchronizedSpecimenSolid);
            _disposables.Add(_synchronizedWeldSolid);
            _disposables.Add(_synchronizedCustomWeldOverlay);
        }
        #endregion Constructor

        public void Dispose()
        {
            // Model materials are not in the disposable composite, so they are disposed here one
            // at a time. Null entries are skipped.
            foreach (var material in _modelMaterials)
            {
                material?.Dispose();
            }
            _disposables.Dispose();
        }
        public void ApplySetup(SpecimenSetup setup)
        {
            // A null setup leaves the specimen unchanged.
            if (setup == null)
            {
                return;
            }
            // The parts that are not active are first replaced with fresh defaults, so values from
            // an earlier setup do not carry over into them.
            ResetDefaultSpecimenValue();
            _plate.ApplySetup(setup.Plate);
            _pipe.ApplySetup(setup.Pipe);
            _synchronizedCustomWeldOverlay.ApplySetup(setup.CustomOverlay);
            // The overlay flag follows whether the applied overlay came out valid, not whether the
            // setup contained one.
            HasCustomWeldOverlay = _synchronizedCustomWeldOverlay.IsValid.Value;
        }

        public SpecimenSetup ExtractSetup()
        {
            var setup = new SpecimenSetup
            {
                Pipe = _pipe.ExtractSetup(),
                Plate = _plate.ExtractSetup(),
                CustomOverlay = _synchronizedCustomWeldOverlay.ExtractSetup()
            };
            return setup;
        }

        /// <summary>
        /// Returns 0 when either cursor is missing. Both cursor positions are converted from their
        /// own units to meters before the business specimen computes the surface.
        /// </summary>
        public double GetDefectSurfaceAtDepthBetweenCursors(float depthInMeters, INumericProperty<double> scanReference, INumericProperty<double> scanMeasure)
        {
            if (scanReference == null || scanMeasure == null)
            {
                return 0;
            }

            var referenceInMeter = UnitUtils.Convert(scanReference.Value, scanReference.Unit, UnitType.Meter);
            var measureInMeter = UnitUtils.Convert(scanMeasure.Value, scanMeasure.Unit, UnitType.Meter);
            var measureInMm = _businessSpecimen.Value.GetDefectSurfaceAtDepthBetweenPoints(depthInMeters, referenceInMeter, measureInMeter);

            // The business result is treated as meters and scaled to millimeters, e.g. 0.002
            // becomes 2.
            var surfaceInMillimeter = UnitUtils.Convert(measureInMm, UnitType.Meter, UnitType.Millimeter);
            return surfaceInMillimeter;
        }

        /// <summary>
        /// Scan orientation is compared only for bar, pipe and curved plate. A plate matches on
        /// part type alone, whatever orientation is passed.
        /// </summary>
        public bool ArePartTypeAndScanOrientationEquals(PartType partType, ScanOrientation? scanOrientation)
        {
            if (_partType != partType)
            {
                return false;
            }
            if (_partType == PartTypes.Bar && scanOrientation != _bar.ScanOrientation.Value)
            {
                return false;
            }
            if ((_partType == PartTypes.Pipe || _partType == PartTypes.CurvedPlate) && scanOrientation != _pipe.ScanOrientation.Value)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null for a plate. Otherwise the orientation of the pipe or bar model that serves the
        /// active type.
        /// </summary>
        public ScanOrientation? GetScanOrientation()
        {
            if (_partType == PartTypes.Pipe || _partType == PartTypes.CurvedPlate)
            {
                return _pipe.ScanOrientation.Value;
            }
            if (_partType == PartTypes.Bar)
            {
                return _bar.ScanOrientation.Value;
            }
            return null;
        }

        /// <summary>
        /// Syncs first so the model matches any changes made while it was detached, then resumes
        /// the solids and re-adds the handlers. Each call adds another subscription, so it should
        /// follow DetachFromBusiness, and the constructor has already subscribed once.
        /// </summary>
        internal void AttachToBusiness()
        {
            UpdateSpecimenFromBusiness();
            UpdateAvailabilities();
            _synchronizedSpecimenSolid.AttachToBusiness();
            _synchronizedWeldSolid.AttachToBusiness();
            _businessSpecimen.ValueChanged += OnBusinessSpecimenValueChanged;
            _businessSpecimen.ReadOnlyChanged += OnBusinessSpecimenReadOnlyChanged;
        }

        /// <summary>
        /// Stops the two synchronized solids and event handling. The custom overlay solid is left
        /// as it is.
        /// </summary>
        internal void DetachFromBusiness()
        {
            _synchronizedSpecimenSolid.DetachFromBusiness();
            _synchronizedWeldSolid.DetachFromBusiness();
            _businessSpecimen.ValueChanged -= OnBusinessSpecimenValueChanged;
            _businessSpecimen.ReadOnlyChanged -= OnBusinessSpecimenReadOnlyChanged;
        }
        /// <summary>
        /// Goes from display unit to meters, through the business converter, and back to the
        /// display unit. For example, with millimeters as the display unit, X = 1000 becomes 1 m
        /// before conversion and a 1 m result comes back as 1000.
        /// </summary>
        public Point ConvertToVolumetricPoint(FoundationCLI.Geometry3D.Point point)
        {
            var conversionFactor = UnitUtils.GetConversionFactor(UnitType.Meter, Tool.Units.Instance.DistanceUnitType.Value);
            return GetConvertedPoint(ConvertToVolumetricPointInMeters(point), conversionFactor);
        }

        /// <summary>
        /// Takes a point in the display distance unit and returns the volumetric point in meters.
        /// </summary>
        public Point ConvertToVolumetricPointInMeters(Point point)
        {
            var conversionFactorInMeters = UnitUtils.GetConversionFactor(Tool.Units.Instance.DistanceUnitType.Value, UnitType.Meter);
            var pointInMeter = GetConvertedPoint(point, conversionFactorInMeters);
            return _businessSpecimen.Value.VolumetricPositionConverter.ConvertToVolumetricPoint(pointInMeter);
        }

        /// <summary>
        /// Per-part business configuration is switched off first, so the part-type, weld and
        /// orientation setters below do not each push a business update. A single
        /// UpdateBusinessSpecimen call then applies the final state.
        /// </summary>
        public void SetSpecimenType(PartType partType, ScanOrientation scanOrientation, bool hasWeld, bool hasCustomWeldOverlay)
        {
            _plate?.SetConfigureSpecimenInBusinessEnabled(false);
            _pipe?.SetConfigureSpecimenInBusinessEnabled(false);

            // false skips the business update here, because it happens once after the weld and
            // orientation are set.
            SetPartType(partType, false);

            if (partType == PartTypes.Plate)
            {
                // A bar takes neither scan orientation nor weld here. Its orientation is ignored.
                _plate?.SetHasWeld(hasWeld);
            }
            else if (partType == PartTypes.CurvedPlate || partType == PartTypes.Pipe)
            {
                if (_pipe != null)
                {
                    _pipe?.SetScanOrientation(scanOrientation);
                    _pipe?.SetHasWeld(hasWeld);
                }
            }

            HasCustomWeldOverlay = hasCustomWeldOverlay;
            // Turning the overlay off also clears any loaded overlay.
            if (!hasCustomWeldOverlay)
            {
                _synchronizedCustomWeldOverlay.ResetOverlay();
            }
            UpdateBusinessSpecimen();

            _plate?.SetConfigureSpecimenInBusinessEnabled(true);
            _pipe?.SetConfigureSpecimenInBusinessEnabled(true);

            // Listeners are notified only after the business specimen and the part flags are in
            // their final state.
            _partTypeProperty.NotifyValuePropertyChanged();
            SpecimenTypeChanged?.Invoke();
        }

        public void OnUnitSystemChanged(Display.UnitSystem unitSystem)
        {
            _pipe?.OnUnitSystemChanged(unitSystem);
        }

        public double GetLength()
        {
            // Bar has no length or thickness here and gives 0, as does any other type.
            switch (PartType.Value)
            {
                case PartTypes.Plate:
                    return Plate.Length.Value;
                case PartTypes.Pipe:
                case PartTypes.CurvedPlate:
                    return Pipe.Length.Value;
                default:
                    return 0;
            }
        }

        public double GetThickness()
        {
            switch (PartType.Value)
            {
                case PartTypes.Plate:
                    return Plate.Thickness.Value;
                case PartTypes.Pipe:
                case PartTypes.CurvedPlate:
                    return Pipe.Thickness.Value;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Null for a plate, which has no diameter.
        /// </summary>
        public double? GetOutsideDiameter()
        {
            switch (PartType.Value)
            {
                case PartTypes.Pipe:
                case PartTypes.CurvedPlate:
                    return Pipe.OuterDiameter.Value;
                case PartTypes.Bar:
                    return Bar.Diameter.Value;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Only a curved plate has an angular opening. Every other type gives 0.
        /// </summary>
        public double GetAngularOpening()
        {
            if (PartType.Value == PartTypes.CurvedPlate)
            {
                return Pipe.AngularOpening.Value;
            }
            return 0;
        }

        public double GetOriginIndexOffset()
        {
            // Business offsets are in millimeters and are scaled to inches when the display system
            // is not metric.
            return ConvertBusinessDistanceToDisplayUnit(_businessSpecimen.Value.GetOriginIndexOffsetInMillimeter());
        }

        public double GetOriginScanOffset()
        {
            return ConvertBusinessDistanceToDisplayUnit(_businessSpecimen.Value.GetOriginScanOffsetInMillimeter());
        }

        public double GetOriginIndexOffsetInDegrees()
        {
            return _businessSpecimen.Value.GetOriginIndexOffsetInDegrees();
        }

        public double GetOriginIndexOffsetInRadians()
        {
            return _businessSpecimen.Value.GetOriginIndexOffsetInRadians();
        }

        public double GetOriginScanOffsetInDegrees()
        {
            return _businessSpecimen.Value.GetOriginScanOffsetInDegrees();
        }

        public double GetOriginScanOffsetInRadians()
        {
            return _businessSpecimen.Value.GetOriginScanOffsetInRadians();
        }

        /// <summary>
        /// Every axis uses the same display factor. The constructor takes depth, index, scan in
        /// that order, which differs from the order of the reads above.
        /// </summary>
        public VolumePosition GetOriginOffsets3d()
        {
            var originOffsets3d = _businessSpecimen.Value.GetOriginOffsets3d();
            var conversionFactor = GetDisplayUnitConversionFactor();
            var index = originOffsets3d.Index * conversionFactor;
            var depth = originOffsets3d.Depth * conversionFactor;
            var scan = originOffsets3d.Scan * conversionFactor;
            return new VolumePosition(depth, index, scan);
        }

        public void ApplyCustomOverlay(CustomOverlaySetup customOverlaySetup)
        {
            // A null setup leaves the current overlay file and DXF data unchanged.
            if (customOverlaySetup == null)
            {
                return;
            }

            _synchronizedCustomWeldOverlay.CustomOverlayFileName = customOverlaySetup.FileName;
            _synchronizedCustomWeldOverlay.DxfFile = customOverlaySetup.DxfFile;
        }

        public CustomOverlaySetup ExtractCustomOverlaySetup()
        {
            return new CustomOverlaySetup(CustomWeldOverlay.CustomOverlayFileName, CustomWeldOverlay.DxfFile);
        }

        public IInternalPlate InternalPlate
        {
            get
            {
                return _plate;
            }
        }

        public IObservableValue<Minoza.BusinessCore.Specimen.ISpecimen> BusinessSpecimen
        {
            get
            {
                return _businessSpecimen;
            }
        }

        public event EventHandler ConfigurationChanged;

        public event Action SpecimenTypeChanged;
        #region Private methods

        /// <summary>
        /// 1 for metric. Otherwise 0.0393701 inches per millimeter, e.g. 25.4 mm gives about 1.0
        /// in. Callers must pass millimeter values.
        /// </summary>
        private static double GetDisplayUnitConversionFactor()
        {
            return Tool.Units.Instance.CurrentUnitSystem.Value != Display.UnitSystem.Metric ? 0.0393701 : 1;
        }

        private static double ConvertBusinessDistanceToDisplayUnit(double value)
        {
            var conversionFactor = GetDisplayUnitConversionFactor();
            return value * conversionFactor;
        }

        /// <summary>
        /// Scales all three coordinates by the same factor and returns a new point.
        /// </summary>
        private static Point GetConvertedPoint(Point point, double conversionFactor)
        {
            return new Point(
                point.X * conversionFactor,
                point.Y * conversionFactor,
                point.Z * conversionFactor);
        }

        private void InitializePartType(out ChoiceProperty<PartType> partTypeProperty, out ChoiceValue<PartType> partTypeValue)
        {
            // All four part types are offered, and any value outside them throws in the switch
            // statements of this class.
            var availablePartTypes = new List<PartType>
            {
                PartTypes.Bar,
                PartTypes.Pipe,
                PartTypes.Plate,
                PartTypes.CurvedPlate
            };

            _partType = DefaultPartType;
            // The value does not store the part type itself. It reads and writes the _partType
            // field through these delegates.
            partTypeValue = ValueBuilderPool
                .Instance
                .GetChoiceValueBuilderInstance<PartType>()
                .SetAvailableItemsLocal(availablePartTypes)
                .SetValue(() => _partType, SetPartType)
                .BuildResult();

            partTypeProperty = PropertyBuilderPool
                .Instance
                .GetChoicePropertyBuilderInstance<PartType>()
                .SetSourceValue(_partTypeValue)
                .BuildResult(nameof(PartType));
            _partTypeProperty.UpdateDebugInformation(GetType().FullName, "InitializePartType");

            _disposables.Add(partTypeValue);
            _disposables.Add(partTypeProperty);
        }

        private void InitializeMaterials(out MaterialSource materialSource, out IReadOnlyList<Material> modelMaterials, out ChoiceProperty<IMaterial> materialProperty, out ChoiceValue<IMaterial> materialValue)
        {
            materialSource = new MaterialSource();
            // _materialSource is the field the out parameter refers to, so it already holds the
            // new source at this point.
            modelMaterials = MaterialUtils.CreateModelMaterials(_materialSource);
            // Picks the catalog entry for the default material key as the starting selection.
            _material = MaterialUtils.GetMaterial(modelMaterials, DefaultMaterial);
            materialValue = ValueBuilderPool.Instance
                .GetChoiceValueBuilderInstance<IMaterial>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal(modelMaterials)
                .SetValue(GetMaterial, SetMaterial)
                .BuildResult();

            materialProperty = PropertyBuilderPool
                .Instance
                .GetChoicePropertyBuilderInstance<IMaterial>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(materialValue)
                .BuildResult(nameof(Material));
            _materialProperty.UpdateDebugInformation(GetType().FullName, "InitializeMaterials");

            _disposables.Add(materialValue);
            _disposables.Add(materialProperty);
        }

        private void InitializeCurrentMaterial(out Material currentMaterial)
        {
            // The builder comes from the current business specimen and starts from the business
            // form of the selected catalog material. Its result is then wrapped under the catalog
            // entry's display name.
            IMaterialClassBuilder builder = _businessSpecimen.Value.MaterialClassBuilder;
            var source = MaterialUtils.ConvertToBusinessMaterial(_material);
            builder.Initialize(source);

            IMaterialClass currentMaterialClass = builder.BuildResult();
            currentMaterial = new Material(currentMaterialClass, _materialProperty.Value.Name.Value);
            _disposables.Add(currentMaterial);
        }

        private void InitializePlate(out Plate plate)
        {
            // Each part model gets its own default business specimen. Plate and pipe get a
            // callback that pushes their specimen into the shared value when they change.
            var businessSpecimen = _specimenFactory.CreateDefaultPlate();
            plate = new Plate(businessSpecimen, ConfigurePlateInBusiness);
            _disposables.Add(plate);
        }

        private void InitializePipe(out Pipe pipe)
        {
            var businessSpecimen = _specimenFactory.CreateDefaultPipe();
            pipe = new Pipe(businessSpecimen, ConfigurePipeInBusiness);
            _disposables.Add(pipe);
        }

        private void InitializeBar(out Bar bar)
        {
            var businessSpecimen = _specimenFactory.CreateDefaultBar();
            bar = new Bar(businessSpecimen);
            _disposables.Add(bar);
        }

        private readonly ISpecimenFactory _specimenFactory;
        private readonly IObservableValue<Minoza.BusinessCore.Specimen.ISpecimen> _businessSpecimen;
        private readonly MaterialSource _materialSource;

        /// <summary>
        /// Pushes the specimen of the active part model into the shared value. Pipe and curved
        /// plate both use the pipe model. Any other type throws.
        /// </summary>
        private void UpdateBusinessSpecimen()
        {
            switch (_partTypeProperty.Value)
            {
                case PartTypes.Plate:
                    ConfigurePlateInBusiness();
                    break;
                case PartTypes.Pipe:
                case PartTypes.CurvedPlate:
                    ConfigurePipeInBusiness();
                    break;
                case PartTypes.Bar:
                    ConfigureBarInBusiness();
                    break;
                default:
                    throw new NotSupportedException("Specimen not supported");
            }
        }

        /// <summary>
        /// The chosen item must be a Material, since items come from _modelMaterials and any other
        /// IMaterial implementation makes the cast throw. The new values are copied into all three
        /// part specimens, then the active one is pushed to business.
        /// </summary>
        private void SetMaterial(IMaterial material)
        {
            _materialProperty.DebugInformation.DebugName = $"Material - Name={material.Name.Value}";
            _material = (Material)material;
            _currentMaterial.SetMaterial(_material, false);
            UpdateBusinessSpecimenMaterial();
            UpdateBusinessSpecimen();
        }

        /// <summary>
        /// All three parts get the material, not just the active one, so switching part type keeps
        /// the same material.
        /// </summary>
        private void UpdateBusinessSpecimenMaterial()
        {
            ConfigureMaterial(_plate.BusinessSpecimen.Plate.MaterialClass, _currentMaterial);
            ConfigureMaterial(_pipe.BusinessSpecimen.Pipe.MaterialClass, _currentMaterial);
            ConfigureMaterial(_bar.BusinessSpecimen.Bar.MaterialClass, _currentMaterial);
        }

        private static void ConfigureMaterial(IMaterialClass destination, Material source)
        {
            // Copies the key and flag, then the bounded values of each velocity, density and
            // attenuation coefficient, so each destination receives values kept within their
            // bounds.
            destination.Key.Value = source.Key.Value;
            destination.HasShearVelocity.Value = source.HasShearVelocity.Value;
            destination.LongitudinalVelocity.Value = source.LongitudinalWaveVelocityInternal.BoundedValue.Value;
            destination.ShearWaveVelocity.Value = source.ShearWaveVelocityInternal.BoundedValue.Value;
            destination.Density.Value = source.DensityInternal.BoundedValue.Value;
            destination.LongitudinalWaveAttenuationCoefficient.Value = source.LongitudinalWaveAttenuationCoefficientInternal.BoundedValue.Value;
            destination.ShearWaveAttenuationCoefficient.Value = source.ShearWaveAttenuationCoefficientInternal.BoundedValue.Value;
        }

        private IMaterial GetMaterial()
        {
            return _material;
        }

        /// <summary>
        /// Locks notifications of the three solids before the write, so they do not react to it in
        /// the middle. The flag is set by the first delegate, and the second delegate clears it and
        /// releases the locks when the scope ends.
        /// </summary>
        private BaseUtil.Net.ScopeWrapper EnterUpdateBusinessFromModelMode()
        {
            var specimenSolidScope = _synchronizedSpecimenSolid.NotificationLock.GetLockedScope();
            var weldSolidScope = _synchronizedWeldSolid.NotificationLock.GetLockedScope();
            var customWeldOverlayScope = _synchronizedCustomWeldOverlay.NotificationLock.GetLockedScope();

            return new BaseUtil.Net.ScopeWrapper(
                () => { _updatingBusinessFromModel = true; },
                () =>
                {
                    _updatingBusinessFromModel = false;
                    specimenSolidScope.Dispose();
                    weldSolidScope.Dispose();
                    customWeldOverlayScope.Dispose();
                });
        }

        private void UpdateSpecimenFromBusiness()
        {
            // Skips the echo of the model's own write to the business value. That write already
            // holds the state being set.
            if (_updatingBusinessFromModel)
            {
                return;
            }

            // The active part model gets a clone, so its later edits do not change the object held
            // by the shared value until it is pushed back.
            var otherSpecimen = _businessSpecimen.Value.Clone();
            var otherPartType = _businessSpecimen.Value.PartType.Value;
            var otherMaterial = _material;
            // The part type change is raised only if the value differs once this block ends. The
            // read-back goes through _partType, which each case sets.
            using (new NotifyIfObservableValueChanged<PartType>(_partTypeValue))
            {
                switch (otherPartType)
                {
                    case PartTypes.Plate:
                        _plate.UpdateBusinessReference(otherSpecimen);
                        _partType = otherPartType;
                        // The catalog entry is looked up by the business material key. The
                        // editable material then takes the business material class values under
                        // that entry's name.
                        _material = MaterialUtils.GetMaterial(_modelMaterials, _businessSpecimen.Value.Plate.MaterialClass.Key.Value);
                        _currentMaterial.SetMaterial(_businessSpecimen.Value.Plate.MaterialClass, false, _material.Name.Value);
                        break;
                    case PartTypes.Pipe:
                    case PartTypes.CurvedPlate:
                        _pipe.UpdateBusinessReference(otherSpecimen);
                        _partType = otherPartType;
                        _material = MaterialUtils.GetMaterial(_modelMaterials, _businessSpecimen.Value.Pipe.MaterialClass.Key.Value);
                        _currentMaterial.SetMaterial(_businessSpecimen.Value.Pipe.MaterialClass, false, _material.Name.Value);
                        break;
                    case PartTypes.Bar:
                        _bar.UpdateBusinessReference(otherSpecimen);
                        _partType = otherPartType;
                        _material = MaterialUtils.GetMaterial(_modelMaterials, _businessSpecimen.Value.Bar.MaterialClass.Key.Value);
                        _currentMaterial.SetMaterial(_businessSpecimen.Value.Bar.MaterialClass, false, _material.Name.Value);
                        break;
                    default:
                        throw new NotSupportedException("Specimen not supported");
                }
            }
            // Material listeners are notified only when the resolved catalog entry differs from
            // the one held before the sync.
            if (_material != otherMaterial)
            {
                _materialValue.NotifyValuePropertyChanged();
            }
            UpdateAvailabilities();
        }

        private void UpdateAvailabilities()
        {
            // A read-only business specimen leaves every part disabled, and the active part is
            // enabled otherwise.
            var isEnabled = _businessSpecimen.IsReadOnly == false;

            // Only the part model serving the active type can be enabled. The other two are always
            // disabled.
            switch (_partTypeProperty.Value)
            {
                case PartTypes.Plate:
                    _plate.SetAvailability(isEnabled);
                    _bar.SetAvailability(false);
                    _pipe.SetAvailability(false);
                    break;
                case PartTypes.Bar:
                    _plate.SetAvailability(false);
                    _bar.SetAvailability(isEnabled);
                    _pipe.SetAvailability(false);
                    break;
                case PartTypes.Pipe:
                case PartTypes.CurvedPlate:
                    _plate.SetAvailability(false);
                    _bar.SetAvailability(false);
                    _pipe.SetAvailability(isEnabled);
                    break;
                default:
                    throw new NotSupportedException("Specimen not supported");
            }
        }

        private void ConfigurePlateInBusiness()
        {
            ConfigureSpecimenInBusiness(_plate.BusinessSpecimen);
        }

        private void ConfigurePipeInBusiness()
        {
            ConfigureSpecimenInBusiness(_pipe.BusinessSpecimen);
        }

        private void ConfigureBarInBusiness()
        {
            ConfigureSpecimenInBusiness(_bar.BusinessSpecimen);
        }

        /// <summary>
        /// Assigning the value and raising ConfigurationChanged both happen inside the update
        /// scope. Handlers therefore run while the flag is set and the solid notifications are
        /// locked.
        /// </summary>
        private void ConfigureSpecimenInBusiness(Minoza.BusinessCore.Specimen.ISpecimen businessSpecimen)
        {
            using (EnterUpdateBusinessFromModelMode())
            {
                _businessSpecimen.Value = businessSpecimen;
                ConfigurationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnModelBarConfigurationChanged()
        {
            // Bar edits are pushed only when the bar is the active part. Otherwise they stay in
            // the bar model until it is selected.
            if (_partType == PartTypes.Bar)
            {
                ConfigureBarInBusiness();
            }
        }

        /// <summary>
        /// Edits to the editable material reach all three part specimens, and then the active one
        /// is pushed.
        /// </summary>
        private void OnCurrentMaterialChanged()
        {
            UpdateBusinessSpecimenMaterial();
            UpdateBusinessSpecimen();
        }

        /// <summary>
        /// Setter used by the part type value, so a choice from the UI always updates the business
        /// specimen.
        /// </summary>
        private void SetPartType(PartType partType)
        {
            SetPartType(partType, true);
        }

        private void SetPartType(PartType partType, bool updateBusinessSpecimen)
        {
            // The new type is stored before the availabilities are set, because they read the type
            // back through the property.
            _partType = partType;
            UpdateAvailabilities();
            UpdateCurvedSurfaceType();

            if (updateBusinessSpecimen)
            {
                UpdateBusinessSpecimen();
            }
        }

        private void UpdateCurvedSurfaceType()
        {
            // The pipe model serves both pipe and curved plate, so its business part type is set
            // to match. Plate and bar leave it unchanged.
            if (_partType == PartTypes.Pipe)
            {
                _pipe.BusinessSpecimen.PartType.Value = PartTypes.Pipe;
            }
            else if (_partType == PartTypes.CurvedPlate)
            {
                _pipe.BusinessSpecimen.PartType.Value = PartTypes.CurvedPlate;
            }
        }

        private void OnBusinessSpecimenValueChanged(object sender, EventArgs e)
        {
            UpdateSpecimenFromBusiness();
        }

        private void OnBusinessSpecimenReadOnlyChanged(object sender, EventArgs e)
        {
            // Only the enabled state depends on read-only, so the values are not synced again.
            UpdateAvailabilities();
        }

        private void ResetDefaultSpecimenValue()
        {
            // Uses the business part type, not the model's, to decide which parts count as
            // inactive. The active part keeps its reference while the other two get fresh
            // defaults.
            switch (_businessSpecimen.Value.PartType.Value)
            {
                case PartTypes.Plate:
                    _pipe.UpdateBusinessReference(_specimenFactory.CreateDefaultPipe());
                    _bar.UpdateBusinessReference(_specimenFactory.CreateDefaultBar());
                    break;
                case PartTypes.Pipe:
                case PartTypes.CurvedPlate:
                    _plate.UpdateBusinessReference(_specimenFactory.CreateDefaultPlate());
                    _bar.UpdateBusinessReference(_specimenFactory.CreateDefaultBar());
                    break;
                case PartTypes.Bar:
                    _plate.UpdateBusinessReference(_specimenFactory.CreateDefaultPlate());
                    _pipe.UpdateBusinessReference(_specimenFactory.CreateDefaultPipe());
                    break;
                default:
                    throw new NotSupportedException("Specimen not supported");
            }
            // The overlay flag is cleared here. ApplySetup sets it again after loading the
            // overlay.
            HasCustomWeldOverlay = false;
        }
        #endregion Private methods
    }
}
