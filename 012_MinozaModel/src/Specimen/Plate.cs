/*
 * Presents a business-layer plate specimen as observable, unit-aware properties for thickness,
 * length, width, weld presence and the weld itself. The constructor checks the business specimen,
 * builds each property bound to its business value, creates a Weld wrapper only when the business
 * plate reports a weld, and then subscribes to business shape and has-weld changes. Shape,
 * has-weld and weld configuration changes all lead to the configure callback, which runs only
 * while the enable flag is set. UpdateBusinessReference rebinds the existing properties to a new
 * business specimen, and Dispose releases everything and unsubscribes.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    public sealed class Plate : IInternalPlate, IDisposable
    {
        #region Constants

        /// <summary>
        /// Applied to the weld by OnHasWeldPropertyChanged each time the has-weld value changes and
        /// a weld exists afterwards.
        /// </summary>
        internal const WeldTemplateType DefaultWeldTemplateType = WeldTemplateType.V;

        #endregion


        #region Fields

        private readonly NumericProperty<double> _length;
        private readonly NumericProperty<double> _width;
        /// <summary>
        /// Read-only observable whose getter reads _weld, so SetWeld only has to raise a
        /// notification for listeners of _weldProperty to see the new weld.
        /// </summary>
        private readonly ObservableValue<IWeld> _weldValue;
        private readonly ValueProperty<IWeld> _weldProperty;
        private Weld _weld;
        private readonly ValueProperty<bool> _hasWeld;
        private readonly Action _configureSpecimenInBusiness;
        private BusinessCore.Specimen.ISpecimen _businessSpecimen;

        #endregion


        #region Properties

        public NumericProperty<double> InternalThickness
        {
            get;
        }

        public INumericProperty<double> Thickness => InternalThickness;

        public INumericProperty<double> Length => _length;

        public INumericProperty<double> Width => _width;

        public IValueProperty<bool> HasWeld => _hasWeld;

        public IValueProperty<IWeld> Weld => _weldProperty;

        /// <summary>
        /// A plate exposes no counterbore state: HasCounterbore returns null and Counterbores
        /// throws NotSupportedException.
        /// </summary>
        public IValueProperty<bool> HasCounterbore => null;

        public IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reads the business thickness directly rather than through the unit-aware
        /// InternalThickness property, so the selected display unit does not affect it.
        /// </summary>
        public double ThicknessInMillimeter => _businessSpecimen.Plate.Thickness.Value;

        internal BusinessCore.Specimen.ISpecimen BusinessSpecimen => _businessSpecimen;

        #endregion


        #region Constructor

        public Plate(BusinessCore.Specimen.ISpecimen businessSpecimen, Action configureSpecimenInBusiness)
        {
            // Checks run in order (null, then part type, then plate presence), so every later line
            // may dereference _businessSpecimen.Plate.
            this._businessSpecimen = businessSpecimen ?? throw new ArgumentNullException(nameof(businessSpecimen));

            if (_businessSpecimen.PartType.Value != PartType.Plate)
            {
                throw new ArgumentException("Invalid specimen type.");
            }

            if (_businessSpecimen.Plate == null)
            {
                throw new ArgumentException("Invalid business plate.");
            }

            _configureSpecimenInBusiness = configureSpecimenInBusiness;

            // The metric steps are shared by all three dimensions; length and width get
            // imperialIncrements, while thickness gets the imperialIncrementsTranslated set.
            var metricIncrements = new[]
            {
                0.01,
                0.1,
                1.0,
                10.0
            };

            var imperialIncrements = new[]
            {
                0.001,
                0.05,
                0.5,
                1.0
            };

            var imperialIncrementsTranslated = new[]
            {
                0.001,
                0.01,
                0.05,
                0.125
            };

            InitializeThickness(out var thickness, metricIncrements, imperialIncrementsTranslated);
            InternalThickness = thickness;
            // The Initialize methods read _businessSpecimen, so they must follow its assignment
            // above.
            InitializeLength(out _length, metricIncrements, imperialIncrements);
            InitializeWidth(out _width, metricIncrements, imperialIncrements);
            _hasWeld = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetSourceValue(businessSpecimen.Plate.HasWeld)
                .BuildResult($"{nameof(HasWeld)}_Property");
            // InitializeWeld reads _hasWeld.Value, so _hasWeld must already be built; event
            // registration follows because RegisterToWeldEvents needs _weld in place.
            InitializeWeld(out _weldProperty, out _weldValue);

            RegisterToEvents();
            RegisterToWeldEvents();
        }

        #endregion


        #region Methods

        internal void ApplySetup(WeldedPartSetup setup)
        {
            // With no weld this does nothing; a null setup passes a null weld setup on to the
            // weld.
            _weld?.ApplySetup(setup?.Weld);
        }

        internal WeldedPartSetup ExtractSetup()
        {
            // Without a weld the part's setup holds no weld, as a setup read from a file does.
            if (_weld == null)
            {
                return new WeldedPartSetup();
            }

            var weldSetup = _weld.ExtractSetup();

            return new WeldedPartSetup()
            {
                Weld = weldSetup,
            };
        }

        internal void SetHasWeld(bool hasWeld)
        {
            // Only writes the business value; the weld wrapper is rebuilt afterwards by
            // OnHasWeldPropertyChanged when that value reports the change.
            _businessSpecimen.Plate.HasWeld.Value = hasWeld;
        }

        internal void SetConfigureSpecimenInBusinessEnabled(bool isEnabled)
        {
            // Turning this off stops only the configure callback; weld updates from business
            // events still happen.
            _configureSpecimenInBusinessEnabled = isEnabled;
        }

        /// <summary>
        /// Disposes the old weld before replacing it; event subscription is left to the caller,
        /// which is why UpdateWeld registers after creating a weld and unregisters before clearing
        /// one.
        /// </summary>
        private void SetWeld(Weld weld)
        {
            _weld?.Dispose();
            _weld = weld;
            _weldValue.NotifyValuePropertyChanged();
        }

        private void InitializeWidth(out NumericProperty<double> width, double[] metricIncrements, double[] imperialIncrements)
        {
            width = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeWidth))
                .SetSourceValue(_businessSpecimen.Plate.Width)
                .AddUnitParameters(UnitType.Millimeter, metricIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, imperialIncrements, 0.5, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .BuildResult(nameof(Width));

            width.UpdateDebugInformation(GetType().FullName, nameof(InitializeWidth));
        }

        private void InitializeLength(out NumericProperty<double> length, double[] metricIncrements, double[] imperialIncrements)
        {
            length = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeLength))
                .SetSourceValue(_businessSpecimen.Plate.Length)
                .AddUnitParameters(UnitType.Millimeter, metricIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, imperialIncrements, 0.5, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .BuildResult(nameof(Length));

            length.UpdateDebugInformation(GetType().FullName, nameof(InitializeLength));
        }

        private void InitializeThickness(out NumericProperty<double> thickness, double[] metricIncrements, double[] imperialIncrements)
        {
            // Thickness is bound to the same business value that is passed to each Weld wrapper,
            // and it uses the translated imperial step set.
            thickness = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeThickness))
                .SetSourceValue(_businessSpecimen.Plate.Thickness)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, metricIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, imperialIncrements, 0.05, 3)
                .BuildResult(nameof(Thickness));

            thickness.UpdateDebugInformation(GetType().FullName, nameof(InitializeThickness));
        }

        private void InitializeWeld(out ValueProperty<IWeld> weldProperty, out ObservableValue<IWeld> weldValue)
        {
            // The weld wrapper is created only when the business plate reports a weld; otherwise
            // _weld stays null until UpdateWeld creates it.
            _weld = _hasWeld.Value
                ? new Weld(_businessSpecimen.Plate.Weld, _businessSpecimen.Plate.Thickness)
                : null;
            weldValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<IWeld>()
                .SetReadOnly(true)
                .SetValue(() => _weld, false)
                .BuildResult();
            weldProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<IWeld>()
                .SetSourceValue(weldValue)
                .BuildResult();
        }

        private void RegisterToEvents()
        {
            _businessSpecimen.Plate.Shape.ValueChanged += OnShapeChanged;
            _businessSpecimen.Plate.HasWeld.PropertyChanged += OnHasWeldPropertyChanged;
        }

        private void RegisterToWeldEvents()
        {
            if (_weld != null)
            {
                _weld.ConfigurationChanged += OnWeldConfigurationChanged;
            }
        }

        private void UnregisterFromEvents()
        {
            _businessSpecimen.Plate.Shape.ValueChanged -= OnShapeChanged;
            _businessSpecimen.Plate.HasWeld.PropertyChanged -= OnHasWeldPropertyChanged;
        }

        private void UnregisterFromWeldEvents()
        {
            if (_weld != null)
            {
                _weld.ConfigurationChanged -= OnWeldConfigurationChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the old specimen first so its events stop reaching this plate, then
        /// rebinds the existing property objects instead of rebuilding them, so anything bound to
        /// them keeps working.
        /// </summary>
        internal void UpdateBusinessReference(BusinessCore.Specimen.ISpecimen businessSpecimen)
        {
            UnregisterFromEvents();
            _businessSpecimen = businessSpecimen;
            InternalThickness.BoundedValue = businessSpecimen.Plate.Thickness;
            _length.BoundedValue = businessSpecimen.Plate.Length;
            _width.BoundedValue = businessSpecimen.Plate.Width;
            _hasWeld.ObservableValue = businessSpecimen.Plate.HasWeld;
            UpdateWeld(businessSpecimen);
            RegisterToEvents();
        }

        /// <summary>
        /// Three cases: both sides have a weld, so the wrapper is kept and rebound (its event
        /// subscription stays); only the business side has one, so a new wrapper is created and
        /// subscribed; otherwise the weld is cleared, which also runs when both are null and still
        /// raises a change notification.
        /// </summary>
        private void UpdateWeld(BusinessCore.Specimen.ISpecimen businessSpecimen)
        {
            if (_weld != null && businessSpecimen.Plate.Weld != null)
            {
                _weld.UpdateBusinessWeld(businessSpecimen.Plate.Weld);
            }
            else if (_weld == null && businessSpecimen.Plate.Weld != null)
            {
                SetWeld(new Weld(businessSpecimen.Plate.Weld, businessSpecimen.Plate.Thickness));
                RegisterToWeldEvents();
            }
            else
            {
                // Must run before SetWeld(null), which drops the only reference needed to detach
                // the handler.
                UnregisterFromWeldEvents();
                SetWeld(null);
            }
        }

        /// <summary>
        /// Only the three dimensions become read-only; the weld and has-weld properties are left
        /// unchanged.
        /// </summary>
        internal void SetAvailability(bool isAvailable)
        {
            InternalThickness.IsReadOnly = !isAvailable;
            _length.IsReadOnly = !isAvailable;
            _width.IsReadOnly = !isAvailable;
        }

        private void OnShapeChanged(object sender, EventArgs e)
        {
            ConfigureSpecimenInBusiness();
        }

        private void OnWeldConfigurationChanged()
        {
            ConfigureSpecimenInBusiness();
        }

        private void OnHasWeldPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The has-weld observable can report other property names; only a change of Value
            // rebuilds the weld.
            if (e.PropertyName != nameof(IObservableValue<bool>.Value))
            {
                return;
            }

            // Uses the current business reference, which UpdateBusinessReference may have replaced
            // since construction.
            UpdateWeld(BusinessSpecimen);

            // When has-weld turns on, the new weld is reset to the default template; when it turns
            // off, _weld is null and this is skipped, but configuration still runs.
            _weld?.SetTemplate(DefaultWeldTemplateType);
            ConfigureSpecimenInBusiness();
        }

        private void ConfigureSpecimenInBusiness()
        {
            if (_configureSpecimenInBusinessEnabled)
            {
                _configureSpecimenInBusiness?.Invoke();
            }
        }

        #endregion


        #region IDisposable Implementation

        /// <summary>
        /// Starts true, so the callback runs from construction until
        /// SetConfigureSpecimenInBusinessEnabled turns it off.
        /// </summary>
        private bool _configureSpecimenInBusinessEnabled = true;

        public void Dispose()
        {
            // The weld is disposed before its handler is detached; UnregisterFromWeldEvents still
            // works because Dispose does not null _weld.
            InternalThickness.Dispose();
            _hasWeld.Dispose();
            _length.Dispose();
            _width.Dispose();
            _weldProperty?.Dispose();
            _weld?.Dispose();
            _weldValue?.Dispose();

            UnregisterFromEvents();
            UnregisterFromWeldEvents();
        }

        #endregion
    }
}
