/*
 * Presents the A-scan window's programmed start and range, which the business window holds as
 * times, as two numeric properties in the model's distance unit. The constructor creates both
 * properties with getters that read the bound window lazily and report 0.0 until a window is
 * bound. BindToConfiguration stores the window and velocity, installs unit parameters built around
 * a time-to-distance converter, then relays window value changes as property notifications and
 * rebuilds the unit parameters whenever the distance unit changes. UnbindFromConfiguration and
 * Dispose detach those handlers.
 */
using System;

using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.Model.Tool;

using UltrasoundFoundation;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class SoundPathDistanceAxis : IDisposable
    {
        public INumericProperty<double> UncorrectedAScanStart { get { return _uncorrectedAScanStart; } }
        public INumericProperty<double> UncorrectedAScanRange { get { return _uncorrectedAScanRange; } }

        public SoundPathDistanceAxis(IReadOnlyValueProperty<UnitType> observableModelDistanceUnit)
        {
            // The distance-unit property is required up front because the converter and the unit
            // parameters read it on every rebuild and conversion.
            _observableModelDistanceUnit = observableModelDistanceUnit ?? throw new ArgumentNullException(nameof(observableModelDistanceUnit));
            // The getter is passed as a delegate, so each read of the property goes back to
            // whichever window is bound at that moment rather than to a value copied here.
            _uncorrectedAScanStart = CreateDefaultProperty(GetBusinessProgrammedStartInTimeOrDefault);
            _uncorrectedAScanRange = CreateDefaultProperty(GetBusinessProgrammedRangeInTimeOrDefault);
        }

        public void BindToConfiguration(IAScanWindow businessAScanWindow, IBoundedValue<double> velocityAccessor)
        {
            _businessAScanWindow = businessAScanWindow ?? throw new ArgumentNullException(nameof(businessAScanWindow));
            _velocityAccessor = velocityAccessor ?? throw new ArgumentNullException(nameof(velocityAccessor));

            // Unit parameters are installed before subscribing, and this call dereferences the
            // window, so binding is the earliest point at which real units exist.
            UpdateUnitParameters();
            RegisterToAScanWindowChanges();
            RegisterToModelDistanceUnitChanges();
        }

        public void UnbindFromConfiguration()
        {
            UnregisterFromAScanWindowChanges();
            UnregisterFromModelDistanceUnitChanges();
        }

        public void Dispose()
        {
            // Disposal only detaches handlers; the window and velocity references are left in
            // place.
            UnbindFromConfiguration();
        }

        private double GetBusinessProgrammedStartInTimeOrDefault()
        {
            // Before any binding the window is null, so the null-conditional chain yields 0.0
            // instead of throwing.
            return _businessAScanWindow?.ProgrammedStartInTime.Value ?? 0.0;
        }

        private double GetBusinessProgrammedRangeInTimeOrDefault()
        {
            return _businessAScanWindow?.ProgrammedRangeInTime.Value ?? 0.0;
        }
        private void RegisterToAScanWindowChanges()
        {
            _businessAScanWindow.ProgrammedStartInTime.ValueChanged += OnProgrammedStartInTimeValueChanged;
            _businessAScanWindow.ProgrammedRangeInTime.ValueChanged += OnProgrammedRangeInTimeValueChanged;
        }

        private void OnProgrammedStartInTimeValueChanged(object sender, EventArgs e)
        {
            // The property holds no copy of the value, so raising the notification is enough for
            // readers to re-query the getter and see the new window time.
            _uncorrectedAScanStart.NotifyValuePropertyChanged();
        }

        private void OnProgrammedRangeInTimeValueChanged(object sender, EventArgs e)
        {
            _uncorrectedAScanRange.NotifyValuePropertyChanged();
        }

        private void UnregisterFromAScanWindowChanges()
        {
            // Guards the case where unbind or Dispose runs before any bind, when no window
            // handlers were ever attached.
            if (_businessAScanWindow is not null)
            {
                _businessAScanWindow.ProgrammedStartInTime.ValueChanged -= OnProgrammedStartInTimeValueChanged;
                _businessAScanWindow.ProgrammedRangeInTime.ValueChanged -= OnProgrammedRangeInTimeValueChanged;
            }
        }

        private void RegisterToModelDistanceUnitChanges()
        {
            _observableModelDistanceUnit.PropertyChanged += OnModelDistanceUnitChanged;
        }

        /// <summary>
        /// The unit parameters are rebuilt so that the presented unit follows the distance unit;
        /// UpdateUnitParameters reassigns each property's converter, which raises the refresh.
        /// </summary>
        private void OnModelDistanceUnitChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateUnitParameters();
        }

        private void UnregisterFromModelDistanceUnitChanges()
        {
            _observableModelDistanceUnit.PropertyChanged -= OnModelDistanceUnitChanged;
        }

        private void UpdateUnitParameters()
        {
            // The time unit is captured from the start property now, while the velocity and
            // distance-unit sources are kept as live objects that the converter reads on each
            // call.
            var converter = new SoundPathDistanceToTimeConverter(_velocityAccessor, _businessAScanWindow.ProgrammedStartInTime.Unit, _observableModelDistanceUnit);
            // The presented unit is also captured here, so a later unit change rebuilds these
            // parameters.
            var unitParameters = new UnitParameters<double>(_observableModelDistanceUnit.Value, null, 0.0, 0, converter);

            _uncorrectedAScanStart.UpdateUnitParameters(unitParameters);
            _uncorrectedAScanRange.UpdateUnitParameters(unitParameters);
        }

        private static SimpleNumericProperty<double> CreateDefaultProperty(Func<double> businessProgrammedValueGetter)
        {
            // Bounds span the full double range, and the unit stays UnitType.None until
            // UpdateUnitParameters replaces it during binding.
            return new SimpleNumericProperty<double>(businessProgrammedValueGetter, null, () => double.MinValue, () => double.MaxValue, () => true, new UnitParameters<double>(UnitType.None));
        }

        /// <summary>
        /// Adapts between the window's time values and distances in the model unit; only the
        /// ConvertBack direction is implemented.
        /// </summary>
        private class SoundPathDistanceToTimeConverter : IConverter<double, double>
        {
            public SoundPathDistanceToTimeConverter(IBoundedValue<double> velocityAccessor, UnitType businessTimeUnit, IReadOnlyValueProperty<UnitType> modelDistanceUnitAccessor)
            {
                _velocityAccessor = velocityAccessor ?? throw new ArgumentNullException(nameof(velocityAccessor));
                _businessTimeUnit = businessTimeUnit;
                _modelDistanceUnitAccessor = modelDistanceUnitAccessor ?? throw new ArgumentNullException(nameof(modelDistanceUnitAccessor));
            }

            public double Convert(double value)
            {
                // Any path that converts in this direction throws.
                throw new NotSupportedException();
            }

            public double ConvertBack(double value)
            {
                // Converts the value from the business time unit with full path correction to the
                // current model distance unit with half path correction, using the current
                // velocity and its unit and a zero angle in degrees.
                return ConversionUtils.Convert(
                     value,
                     _businessTimeUnit,
                     PathCorrectionType.Full,
                     AngleCorrectionType.None,
                     _modelDistanceUnitAccessor.Value,
                     PathCorrectionType.Half,
                     AngleCorrectionType.None,
                     _velocityAccessor.Value,
                     _velocityAccessor.Unit,
                     0.0,
                     UnitType.Degree);
            }

            private readonly IBoundedValue<double> _velocityAccessor;
            private readonly UnitType _businessTimeUnit;
            private readonly IReadOnlyValueProperty<UnitType> _modelDistanceUnitAccessor;
        }

        private readonly IReadOnlyValueProperty<UnitType> _observableModelDistanceUnit;
        private readonly SimpleNumericProperty<double> _uncorrectedAScanStart;
        private readonly SimpleNumericProperty<double> _uncorrectedAScanRange;

        /// <summary>
        /// Set by BindToConfiguration and left null until then; both getters and
        /// UpdateUnitParameters depend on these fields.
        /// </summary>
        private IAScanWindow _businessAScanWindow;
        private IBoundedValue<double> _velocityAccessor;
    }
}
