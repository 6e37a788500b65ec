using System;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.Model.UltrasoundTechnology;
using IAScanWindow = Minoza.BusinessCore.IAScanWindow;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class AscanAxis : IDisposable
    {
        public INumericProperty<double> Start
        {
            get
            {
                return _ascanAxis.Start;
            }
        }

        public INumericProperty<double> Range
        {
            get
            {
                return _ascanAxis.Range;
            }
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        public void BindToConfiguration(IAScanWindow ascanWindow, IInternalUltrasoundUnitTypeSettings ultrasoundUnitTypeSettings)
        {
            // Handlers are detached from the previous window and converter before the fields are
            // replaced, so rebinding never leaves stale subscriptions.
            UnsubscribeFromEvents();

            _ascanWindow = ascanWindow;
            _ultrasoundUnitConverter = ultrasoundUnitTypeSettings?.SizingUnitConverter;
            SubscribeToEvents();
            // The axis is computed right away so it is current before any change event fires.
            UpdateAxis();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();

            _ascanWindow = null;
            _ultrasoundUnitConverter = null;
        }

        private void UpdateAxis()
        {
            // Either binding may be null, and the axis then keeps its last start and range.
            if (_ultrasoundUnitConverter == null)
                return;
            if (_ascanWindow == null)
                return;

            // Depth conversion and axis computation.
            int scaleFactor = _ascanWindow.ScaleFactor;
            // Samples are counted as intervals, so 100 points give 99 intervals across the axis
            // length.
            int numberOfSample = _ascanWindow.PointsQuantity.Value - 1;

            // Compute depth of first sample and last sample in micrometers
            double cellLengthInMicroSeconds = (_ascanWindow.PointResolutionInSecond * scaleFactor);
            // The programmed start is in units of 10 picoseconds, so 250000 becomes 2.5e-6 s.
            double startInTime = _ascanWindow.ProgrammedStartInTime.Value * 1E-10; // unit of time is 10 pico secondes. Time in TCP is is in 10 pico-seconds, 10*10^-12 s
            double axisLengthInTime = numberOfSample * cellLengthInMicroSeconds;

            // The depth reported by the ultrasound engine will be converted within this context in micrometers
            double firstAxisValue = _ultrasoundUnitConverter.Convert(startInTime);
            // The range passed to the axis is the converted window length, not the converted time
            // of the last sample.
            double lastAxisValue = _ultrasoundUnitConverter.Convert(axisLengthInTime);

            // Inform the axis of the change
            _ascanAxis.UpdateUnit(_ultrasoundUnitConverter.TargetUnit, start: firstAxisValue, range: lastAxisValue);
        }

        private void SubscribeToEvents()
        {
            if (_ultrasoundUnitConverter != null)
                _ultrasoundUnitConverter.Changed += OnUltrasoundUnitChanged;

            if (_ascanWindow != null)
            {
                // Only start and range changes are handled, so changes to ScaleFactor,
                // PointsQuantity or point resolution alone do not refresh the axis.
                _ascanWindow.ProgrammedStartInTime.ValueChanged += OnAscanWindowValueChanged;
                _ascanWindow.ProgrammedRangeInTime.ValueChanged += OnAscanWindowValueChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_ultrasoundUnitConverter != null)
                _ultrasoundUnitConverter.Changed -= OnUltrasoundUnitChanged;

            if (_ascanWindow != null)
            {
                _ascanWindow.ProgrammedStartInTime.ValueChanged -= OnAscanWindowValueChanged;
                _ascanWindow.ProgrammedRangeInTime.ValueChanged -= OnAscanWindowValueChanged;
            }
        }

        private void OnAscanWindowValueChanged(object sender, EventArgs e)
        {
            UpdateAxis();
        }

        private void OnUltrasoundUnitChanged(object sender, EventArgs e)
        {
            UpdateAxis();
        }

        // Contains the AScan axis to configure. Since the Ascan axis is always on depth, the unit converter can be included within.
        private readonly SimpleAxis _ascanAxis = new SimpleAxis(UnitType.None);

        // Represents an AScan window, its reader view is used when the Axis is bound to a formation.
        private IAScanWindow? _ascanWindow = null;

        private IUnitConverter<double>? _ultrasoundUnitConverter = null;
    }
}
