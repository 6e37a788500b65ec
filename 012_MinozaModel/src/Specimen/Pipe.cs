/*
 * Wraps a business specimen of pipe or curved-plate type and exposes its thickness, length,
 * angular opening, outer diameter, scan orientation and weld as observable model properties bound
 * to the business values. The constructor validates the specimen, builds the properties through
 * pooled builders, and subscribes to business shape and has-weld changes; Dispose undoes the
 * subscriptions and releases the tracked properties. Shape, weld-configuration and has-weld
 * changes invoke a supplied callback that reconfigures the business specimen, unless that callback
 * has been switched off. UpdateBusinessReference rebinds everything to another business specimen,
 * and the weld wrapper is kept in step with whether the business pipe holds a weld.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Minoza.BusinessCore.Specimen;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Diagnostic;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Color = BaseUtil.Net.Value.Presentation.Color;
using Minoza.Model.Display;

namespace Minoza.Model.Specimen
{
    public sealed class Pipe : IPipe, IDisposable
    {
        /// <summary>
        /// Collects the properties built by the Initialize methods and the has-weld property so
        /// Dispose can release them together.
        /// </summary>
        private readonly DisposableComposite _disposables = new DisposableComposite();
        private readonly SimpleNumericProperty<double> _outerDiameter;
        /// <summary>
        /// Full circle in degrees, forced onto the angular opening when the shape of a
        /// circumferential pipe changes.
        /// </summary>
        private const double CircumferentialAngleOpening = 360;
        /// <summary>
        /// Template applied to the weld each time the business has-weld value changes.
        /// </summary>
        internal const WeldTemplateType DefaultWeldTemplateType = WeldTemplateType.V;
        private static readonly double[] MetricIncrements = { 0.01, 0.1, 1, 10 };
        private static readonly double[] ImperialIncrements = { 0.001, 0.05, 0.5, 1 };
        private static readonly double[] ImperialIncrementsThicknessAndOutsideDiameter = { 0.001, 0.01, 0.05, .125 };
        private readonly NumericProperty<double> _thickness;
        private readonly NumericProperty<double> _length;
        private readonly NumericProperty<double> _angularOpening;
        /// <summary>
        /// Read-only value computed by the business pipe; it is re-notified whenever outer radius,
        /// angular opening or shape change, since nothing else tells observers it moved.
        /// </summary>
        private readonly SimpleNumericProperty<double> _angularOpeningCircumference;
        private readonly ChoiceProperty<ScanOrientation> _scanOrientation;
        /// <summary>
        /// Null while the pipe has no weld; replaced only through SetWeld so the old wrapper is
        /// disposed and observers are notified.
        /// </summary>
        private Weld _weld;
        /// <summary>
        /// Reads _weld lazily, so swapping the field plus a notification is enough for Weld
        /// observers to see the new wrapper.
        /// </summary>
        private readonly ObservableValue<IWeld> _weldValue;
        private readonly ValueProperty<bool> _hasWeld;
        private readonly ValueProperty<IWeld> _weldProperty;
        private BusinessCore.Specimen.ISpecimen _businessSpecimen;
        /// <summary>
        /// Called by ConfigureSpecimenInBusiness; may be null, in which case reconfiguration does
        /// nothing.
        /// </summary>
        private readonly Action _configureSpecimenInBusiness;
        private bool _configureSpecimenInBusinessEnabled = true;
        /// <summary>
        /// Read by the outer-diameter read-only lambda; the other editable properties get their
        /// read-only flag set directly in SetAvailability.
        /// </summary>
        private bool _isAvailable;

        public INumericProperty<double> Thickness
        {
            get { return _thickness; }
        }

        public INumericProperty<double> Length
        {
            get { return _length; }
        }

        public INumericProperty<double> AngularOpening
        {
            get { return _angularOpening; }
        }

        public INumericProperty<double> AngularOpeningCircumference
        {
            get { return _angularOpeningCircumference; }
        }

        public IChoiceProperty<ScanOrientation> ScanOrientation
        {
            get { return _scanOrientation; }
        }

        public IValueProperty<bool> HasWeld
        {
            get { return _hasWeld; }
        }

        public IValueProperty<IWeld> Weld
        {
            get { return _weldProperty; }
        }

        public IValueProperty<bool> HasCounterbore
        {
            get { return null; }
        }

        public IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores
        {
            get { throw new NotSupportedException(); }
        }

        public INumericProperty<double> OuterDiameter
        {
            get { return _outerDiameter; }
        }

        /// <summary>
        /// Reads the business thickness directly, bypassing the property's unit conversion, so it
        /// does not follow the displayed unit.
        /// </summary>
        public double ThicknessInMillimeter => _businessSpecimen.Pipe.Thickness.Value;

        internal BusinessCore.Specimen.ISpecimen BusinessSpecimen
        {
            get { return _businessSpecimen; }
        }

        /// <summary>
        /// Throws for a null specimen, a part type other than Pipe or CurvedPlate, or a missing
        /// business pipe. _hasWeld must exist before InitializeWeld reads it, and
        /// RegisterToWeldEvents must follow InitializeWeld so the new weld gets subscribed.
        /// </summary>
        public Pipe(BusinessCore.Specimen.ISpecimen businessSpecimen, Action configureSpecimenInBusiness)
        {
            if (businessSpecimen == null)
            {
                throw new ArgumentNullException("businessSpecimen");
            }
            if (businessSpecimen.PartType.Value != PartType.Pipe && businessSpecimen.PartType.Value != PartType.CurvedPlate)
            {
                throw new ArgumentException("Invalid specimen type.");
            }
            if (businessSpecimen.Pipe == null)
            {
                throw new ArgumentException("Invalid business pipe.");
            }
            _isAvailable = true;
            _businessSpecimen = businessSpecimen;
            _configureSpecimenInBusiness = configureSpecimenInBusiness;
            
            InitializeThickness(out _thickness, MetricIncrements, ImperialIncrementsThicknessAndOutsideDiameter);
            _outerDiameter = InitializeOuterDiameter();
            InitializeLength(out _length, MetricIncrements, ImperialIncrements);
            InitializeAngularOpening(out _angularOpening);
            _angularOpeningCircumference = InitializeAngularOpeningCircumference();
            InitializeScanOrientation(out _scanOrientation);
            _hasWeld = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging).Reset()
                .SetSourceValue(businessSpecimen.Pipe.HasWeld).BuildResult(String.Format("{0}_Property", nameof(HasWeld)));
            InitializeWeld(out _weldProperty, out _weldValue);
            RegisterToEvents();
            RegisterToWeldEvents();

            _disposables.Add(_hasWeld);
        }

        /// <summary>
        /// Subscriptions are removed first so business events stop reaching handlers that use
        /// properties about to be disposed.
        /// </summary>
        public void Dispose()
        {
            UnregisterFromWeldEvents();
            UnregisterFromEvents();
            _disposables.Clear();
            _weld?.Dispose();
            _thickness?.Dispose();
        }

        /// <summary>
        /// A null setup passes a null weld setup on; without a weld nothing is applied.
        /// </summary>
        internal void ApplySetup(WeldedPartSetup setup)
        {
            WeldSetup weldSetup = setup?.Weld; 
            _weld?.ApplySetup(weldSetup);
        }

        internal WeldedPartSetup ExtractSetup()
        {
            // Without a weld the part's setup holds no weld, as a setup read from a file does.
            if (_weld == null)
            {
                return new WeldedPartSetup();
            }
            
            var setup = new WeldedPartSetup
            {
                Weld = _weld.ExtractSetup()
            };
            return setup;
        }

        /// <summary>
        /// Writes to the business value; the model property follows through its source binding.
        /// </summary>
        internal void SetScanOrientation(ScanOrientation scanOrientation)
        {
            _businessSpecimen.Pipe.ScanOrientation.Value = scanOrientation;
        }

        /// <summary>
        /// The model reacts through OnHasWeldPropertyChanged when the business value raises
        /// PropertyChanged with name "Value".
        /// </summary>
        internal void SetHasWeld(bool hasWeld)
        {
            _businessSpecimen.Pipe.HasWeld.Value = hasWeld;
        }

        /// <summary>
        /// While false, ConfigureSpecimenInBusiness skips the callback, so shape, weld and has-weld
        /// changes update the model without reconfiguring the business specimen.
        /// </summary>
        internal void SetConfigureSpecimenInBusinessEnabled(bool isEnabled)
        {
            _configureSpecimenInBusinessEnabled = isEnabled;
        }

        /// <summary>
        /// Registers millimeter and inch parameters with the given increment sets; the active unit
        /// follows the shared distance unit choice.
        /// </summary>
        private void InitializeLength(out NumericProperty<double> length, double[] metricIncrements, double[] imperialIncrements)
        {
            length = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeLength))
                .SetSourceValue(_businessSpecimen.Pipe.Length)
                .AddUnitParameters(UnitType.Millimeter, metricIncrements, 1, 2)
                .AddUnitParameters(UnitType.Inch, imperialIncrements, 0.5, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue).BuildResult("Length");
            length.UpdateDebugInformation(GetType().FullName, "InitializeLength");

            _disposables.Add(length);
        }

        private void InitializeAngularOpening(out NumericProperty<double> angularOpening)
        {
            var imperialIncrements = new double[] { 0.1, 1, 10 };
            // Degree is the only unit; the delegated setter routes writes through
            // SetAngularOpening so the circumference is re-notified.
            angularOpening = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeAngularOpening))
                .SetSourceValue(_businessSpecimen.Pipe.AngularOpening)
                .AddUnitParameters(UnitType.Degree, imperialIncrements, 1, 1)
                .SetUnit(UnitType.Degree)
                .SetDelegatedSetter(SetAngularOpening, false).BuildResult("AngularOpening");
            angularOpening.UpdateDebugInformation(GetType().FullName, "InitializeAngularOpening");

            _disposables.Add(angularOpening);
        }

        private SimpleNumericProperty<double> InitializeAngularOpeningCircumference()
        {
            // No setter and a read-only flag fixed to true; bounds run from 0 to Double.MaxValue.
            // Units start metric and are replaced in OnUnitSystemChanged.
            Func<double> getValue = () => _businessSpecimen.Pipe.AngularOpeningCircumference;
            Func<double> getMinValue = () => 0;
            Func<double> getMaxValue = () => Double.MaxValue;
            Func<bool> isReadonly = () => true;
            return new SimpleNumericProperty<double>(getValue, null, getMinValue, getMaxValue, isReadonly, DefaultUnitParameters.GetStandardDistanceParametersFromMillimeter(UnitSystem.Metric));
        }

        private SimpleNumericProperty<double> InitializeOuterDiameter()
        {
            UnitParameters<double> unitParameters = GetOuterDiameterUnitParameters(Units.Instance.CurrentUnitSystem.Value);
            // The business stores a radius while this property shows a diameter; the converter in
            // the unit parameters doubles on read and halves on write. Getters use
            // _businessSpecimen at call time, so they follow UpdateBusinessReference without
            // rebinding.
            return new SimpleNumericProperty<double>(()=> _businessSpecimen.Pipe.OuterRadius.Value, radius =>
                {
                    _businessSpecimen.Pipe.OuterRadius.Value = radius;
                    _angularOpeningCircumference.NotifyValuePropertyChanged();
                },
                () => _businessSpecimen.Pipe.OuterRadius.Minimum,
                () => _businessSpecimen.Pipe.OuterRadius.Maximum, ()=> !_isAvailable, unitParameters);
        }

        private static UnitParameters<double> GetOuterDiameterUnitParameters(UnitSystem unitSystem)
        {
            if (unitSystem == UnitSystem.Imperial)
            {
                // Radius 25.4 mm converts to 1 inch and doubles to a 2 inch diameter; entering 2
                // inches gives 50.8 mm, halved to a 25.4 mm radius.
                var converterFromMetricToImperial = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Millimeter, UnitType.Inch) * 2,value => UnitUtils.Convert(value, UnitType.Inch, UnitType.Millimeter) / 2);
                return new UnitParameters<double>(UnitType.Inch, ImperialIncrementsThicknessAndOutsideDiameter, 0.05, 3, converterFromMetricToImperial);
            }

            // A 50 mm radius shows as a 100 mm diameter, and entering 100 stores 50.
            var converterFromImperialToMetric = new DelegatedConverter<double, double>(value => value * 2, value => value / 2);
            return new UnitParameters<double>(UnitType.Millimeter, MetricIncrements, 1, 2, converterFromImperialToMetric);
        }

        private void InitializeThickness(out NumericProperty<double> thickness, double[] metricIncrements, double[] imperialIncrements)
        {
            thickness = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeThickness))
                .SetSourceValue(_businessSpecimen.Pipe.Thickness)
                .AddUnitParameters(UnitType.Millimeter, metricIncrements, 1, 2)
                .AddUnitParameters(UnitType.Inch, imperialIncrements, 0.05, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .BuildResult("Thickness");
            thickness.UpdateDebugInformation(GetType().FullName, "InitializeThickness");
            // Sets the increment choice once the property is built.
            thickness.IncrementsChoice.Value = 1;

            _disposables.Add(thickness);
        }

        private void InitializeScanOrientation(out ChoiceProperty<ScanOrientation> scanOrientation)
        {
            scanOrientation = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<ScanOrientation>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeScanOrientation)).SetSourceValue(_businessSpecimen.Pipe.ScanOrientation).BuildResult("ScanOrientation");
            scanOrientation.UpdateDebugInformation(GetType().FullName, "InitializeScanOrientation");

            _disposables.Add(scanOrientation);
        }

        private void InitializeWeld(out ValueProperty<IWeld> weldProperty, out ObservableValue<IWeld> weldValue)
        {
            // Built only if the pipe already has a weld at construction; the weld also receives
            // the business thickness.
            _weld = _hasWeld.Value ? new Weld(_businessSpecimen.Pipe.Weld, _businessSpecimen.Pipe.Thickness) : null;
            
            // Read-only observable whose getter returns the current _weld; the property wraps it
            // for consumers.
            weldValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<IWeld>().SetReadOnly(true).SetValue(() => _weld, false).BuildResult();
            weldProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<IWeld>().SetSourceValue(weldValue).BuildResult();

            _disposables.Add(weldValue);
            _disposables.Add(weldProperty);
        }

        /// <summary>
        /// The outer diameter needs no assignment here because its read-only lambda reads
        /// _isAvailable; the circumference stays read-only either way.
        /// </summary>
        internal void SetAvailability(bool isAvailable)
        {
            _isAvailable = isAvailable;
            _length.IsReadOnly = !isAvailable;
            _angularOpening.IsReadOnly = !isAvailable;
            _thickness.IsReadOnly = !isAvailable;
            _scanOrientation.IsReadOnly = !isAvailable;
        }

        #region Event

        private void RegisterToEvents()
        {
            _businessSpecimen.Pipe.Shape.ValueChanged += OnShapeChanged;
            _businessSpecimen.Pipe.HasWeld.PropertyChanged += OnHasWeldPropertyChanged;
        }

        private void UnregisterFromEvents()
        {
            _businessSpecimen.Pipe.Shape.ValueChanged -= OnShapeChanged;
            _businessSpecimen.Pipe.HasWeld.PropertyChanged -= OnHasWeldPropertyChanged;
        }

        /// <summary>
        /// Kept apart from RegisterToEvents because the weld may be absent or replaced; both guards
        /// make the calls no-ops with no weld.
        /// </summary>
        private void RegisterToWeldEvents()
        {
            if (_weld != null)
            {
                _weld.ConfigurationChanged += OnWeldConfigurationChanged;
            }
        }

        private void UnregisterFromWeldEvents()
        {
            if (_weld != null)
            {
                _weld.ConfigurationChanged -= OnWeldConfigurationChanged;
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Old subscriptions are removed before the swap so the previous specimen's events no
        /// longer reach this instance; properties are rebound one by one, then the weld is matched
        /// and events are re-registered on the new specimen.
        /// </summary>
        internal void UpdateBusinessReference(BusinessCore.Specimen.ISpecimen businessSpecimen)
        {
            UnregisterFromEvents();
            _businessSpecimen = businessSpecimen;
            
            _thickness.BoundedValue = businessSpecimen.Pipe.Thickness;
            _length.BoundedValue = businessSpecimen.Pipe.Length;
            _angularOpening.BoundedValue = businessSpecimen.Pipe.AngularOpening;
            _scanOrientation.ChoiceValue = businessSpecimen.Pipe.ScanOrientation;
            _hasWeld.ObservableValue = businessSpecimen.Pipe.HasWeld;
            UpdateWeld(businessSpecimen);

            RegisterToEvents();
        }

        /// <summary>
        /// Disposes the previous wrapper before replacing it; callers handle the weld event
        /// subscriptions themselves.
        /// </summary>
        private void SetWeld(Weld weld)
        {
            _weld?.Dispose();
            _weld = weld;
            _weldValue.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Three cases: both present rebinds the existing wrapper; business weld without wrapper
        /// creates one and subscribes; otherwise (no business weld) the wrapper is unsubscribed and
        /// dropped, and observers are notified even if it was already null.
        /// </summary>
        private void UpdateWeld(BusinessCore.Specimen.ISpecimen businessSpecimen)
        {
            if (_weld != null && businessSpecimen.Pipe.Weld != null)
            {
                _weld.UpdateBusinessWeld(businessSpecimen.Pipe.Weld);
            }
            else if (_weld == null && businessSpecimen.Pipe.Weld != null)
            {
                SetWeld(new Weld(businessSpecimen.Pipe.Weld, businessSpecimen.Pipe.Thickness));
                RegisterToWeldEvents();
            }
            else
            {
                UnregisterFromWeldEvents();
                SetWeld(null);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// For a Pipe part in circumferential orientation, a shape change resets the opening to 360
        /// degrees; curved plates keep their opening. Then the circumference is re-notified and the
        /// business is reconfigured.
        /// </summary>
        private void OnShapeChanged(object sender, EventArgs e)
        {
            if (_businessSpecimen.PartType.Value != PartType.CurvedPlate)
            {
                if (_scanOrientation.Value == Model.Specimen.ScanOrientation.Circumferential)
                {
                    // Converts 360 degrees into the property's current unit, which with Degree
                    // stays 360.
                    AngularOpening.Value = UnitUtils.Convert(CircumferentialAngleOpening, UnitType.Degree, AngularOpening.Unit);
                }
            }
            _angularOpeningCircumference.NotifyValuePropertyChanged();
            ConfigureSpecimenInBusiness();

        }

        private void OnWeldConfigurationChanged()
        {
            ConfigureSpecimenInBusiness();
        }

        private void OnHasWeldPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the Value property matter here.
            if (e.PropertyName != "Value")
            {
                return;
            }

            // Presence is taken from the business weld, not from the flag. When a weld exists
            // afterwards, it gets the default template before the business is reconfigured.
            UpdateWeld(BusinessSpecimen);
            _weld?.SetTemplate(DefaultWeldTemplateType);
            ConfigureSpecimenInBusiness();
        }

        #endregion

        public void OnUnitSystemChanged(UnitSystem unitSystem)
        {
            // Circumference and outer diameter are rebuilt for the new unit system because they
            // were not created with per-unit parameters like the builder-made properties.
            _angularOpeningCircumference.UpdateUnitParameters(DefaultUnitParameters.GetStandardDistanceParametersFromMillimeter(unitSystem));

            UnitParameters<double> unitParameters = GetOuterDiameterUnitParameters(unitSystem);
            _outerDiameter.UpdateUnitParameters(unitParameters);
        }

        #region Private Methods

        private void ConfigureSpecimenInBusiness()
        {
            if (_configureSpecimenInBusinessEnabled)
            {
                _configureSpecimenInBusiness?.Invoke();
            }
        }

        /// <summary>
        /// The circumference is notified only when the opening really changed.
        /// </summary>
        private void SetAngularOpening(double angularOpening)
        {
            if (SetBoundedValue(_angularOpening, angularOpening))
            {
                _angularOpeningCircumference.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Writes and returns true only when the new value is not approximately equal to the
        /// current bounded value; otherwise nothing is written and false is returned.
        /// </summary>
        private static bool SetBoundedValue(NumericProperty<double> property, double newValue)
        {
            if (!Comparison.AreApproximatelyEqual(property.BoundedValue.Value, newValue))
            {
                property.BoundedValue.Value = newValue;
                return true;
            }

            return false;
        }
        #endregion
    }
}
