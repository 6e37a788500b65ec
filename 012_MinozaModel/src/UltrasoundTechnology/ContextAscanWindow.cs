/*
 * Exposes a context's A-scan window start and range as two editable numeric properties. Each
 * property reads the business context's bounded depth value, carries increment steps for
 * millimetre, inch and microsecond, and is first coloured according to the ultrasound correction
 * type. Writing either property calls the internal A-scan window's SetWindow with the other
 * current value, the current scale factor and the context's refracted angle. A later unit colour
 * change repaints both properties with the same colour.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class ContextAscanWindow : IContextAscanWindow, IDisposable
    {
        /// <summary>
        /// Backed by the business AscanWindow.StartInDepth bounded value; edits go through
        /// SetStart.
        /// </summary>
        private readonly NumericProperty<double> _start;
        public INumericProperty<double> Start => _start;

        /// <summary>
        /// Backed by the business AscanWindow.RangeInDepth bounded value; edits go through
        /// SetRange.
        /// </summary>
        private readonly NumericProperty<double> _range;
        public INumericProperty<double> Range => _range;

        /// <summary>
        /// Receiver of every edit; both setters pass it a complete window, not a single value.
        /// </summary>
        private readonly IInternalAScanWindow _aScanWindow;
        private readonly IUnitConverter<double> _unitConverter;
        private readonly Minoza.BusinessCore.IContext _businessContext;

        /// <summary>
        /// Wraps the shared property-changed lock; it is handed to the builder and disposed last in
        /// Dispose.
        /// </summary>
        private readonly NotificationLock _notificationLock;

        /// <summary>
        /// Step sets per unit family; metric and time use the same steps, while imperial starts at
        /// a finer 0.001 step.
        /// </summary>
        private static readonly double[] MetricIncrements = new[] { 0.01, 1.0, 5.0, 10.0, 50.0 };
        private static readonly double[] ImperialIncrements = new[] { 0.001, 0.5, 1.0, 5.0, 10.0 };
        private static readonly double[] TimeIncrements = new[] { 0.01, 1.0, 5.0, 10.0, 50.0 };

        public ContextAscanWindow(Minoza.BusinessCore.IContext businessContext, IInternalAScanWindow aScanWindow, IUnitConverter<double> unitConverter)
        {
            // Created first because the builder scope below needs it.
            _notificationLock = new NotificationLock(NotificationLockProvider.Instance.PropertyChangedLock);

            _businessContext = businessContext;
            _aScanWindow = aScanWindow;
            _unitConverter = unitConverter;

            if (_aScanWindow != null)
                _aScanWindow.UltrasoundUnitTypeSettings.UnitColor.ValueChanged += OnUnitColorValueChanged;

            // The using block releases the builder once both properties are built; each Initialize
            // call resets it before use.
            using (BuilderUtils.CreateNumericPropertyBuilder<double>(out var builder, _notificationLock))
            {
                InitializeStart(out _start, businessContext.AscanWindow.StartInDepth, builder,
                    _aScanWindow.UltrasoundCorrectionType.Value);
                InitializeRange(out _range, businessContext.AscanWindow.RangeInDepth, builder,
                    _aScanWindow.UltrasoundCorrectionType.Value);
            }
        }

        public void Dispose()
        {
            if (_aScanWindow != null)
                _aScanWindow.UltrasoundUnitTypeSettings.UnitColor.ValueChanged -= OnUnitColorValueChanged;
            _start?.Dispose();
            _range?.Dispose();
            _notificationLock?.Dispose();
        }

        /// <summary>
        /// Pairs the new start with the current Range value, e.g. writing start 10 while Range is
        /// 50 sends (10, 50, scale factor, refracted angle).
        /// </summary>
        private void SetStart(double value)
        {
            _aScanWindow.SetWindow(value, Range.Value, _aScanWindow.ScaleFactor.Value,
                _businessContext.BeamPositioning.RefractedAngle);
        }

        /// <summary>
        /// Mirror of SetStart: keeps the current Start value and replaces only the range.
        /// </summary>
        private void SetRange(double value)
        {
            _aScanWindow.SetWindow(Start.Value, value, _aScanWindow.ScaleFactor.Value,
                _businessContext.BeamPositioning.RefractedAngle);
        }

        /// <summary>
        /// Builds a property over the bounded value in the converter's target unit, with per-unit
        /// step parameters, a correction-type colour and SetStart as the delegated setter.
        /// </summary>
        private void InitializeStart(out NumericProperty<double> numericProperty, IBoundedValue<double> boundedValue,
            NumericPropertyBuilder<double> builder, UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            numericProperty = builder.Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(_unitConverter.TargetUnit)
                .AddUnitParameters(UnitType.Millimeter,
                    MetricIncrements,
                    1.0, 2)
                .AddUnitParameters(UnitType.Inch,
                    ImperialIncrements,
                    1.0, 3)
                .AddUnitParameters(UnitType.Microsecond,
                    TimeIncrements,
                    1.0, 2)
                .SetColor(AScanWindow.GetColorAccordingToUltrasoundCorrectionType(ultrasoundCorrectionType))
                .SetUnitConverter(_unitConverter)
                .SetDelegatedSetter(SetStart, true)
                .BuildResult("Start");
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeStart));
        }

        /// <summary>
        /// Same configuration as InitializeStart; only the setter and the property name differ.
        /// </summary>
        private void InitializeRange(out NumericProperty<double> numericProperty, IBoundedValue<double> boundedValue,
            NumericPropertyBuilder<double> builder, UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            numericProperty = builder.Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(_unitConverter.TargetUnit)
                .AddUnitParameters(UnitType.Millimeter,
                    MetricIncrements,
                    1.0, 2)
                .AddUnitParameters(UnitType.Inch,
                    ImperialIncrements,
                    1.0, 3)
                .AddUnitParameters(UnitType.Microsecond,
                    TimeIncrements,
                    1.0, 2)
                .SetColor(AScanWindow.GetColorAccordingToUltrasoundCorrectionType(ultrasoundCorrectionType))
                .SetUnitConverter(_unitConverter)
                .SetDelegatedSetter(SetRange, true)
                .BuildResult("Range");
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeRange));
        }

        /// <summary>
        /// Both properties take the current unit colour, replacing the correction-type colour
        /// chosen when they were built.
        /// </summary>
        private void OnUnitColorValueChanged(object sender, EventArgs e)
        {
            var currentColor = _aScanWindow.UltrasoundUnitTypeSettings.UnitColor.Value;
            _start.Color = currentColor;
            _range.Color = currentColor;
        }
    }
}
