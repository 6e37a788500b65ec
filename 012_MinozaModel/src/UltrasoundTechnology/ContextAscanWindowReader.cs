/*
 * Exposes the A-scan window's start and range as unit-aware numeric properties whose values come
 * from the business context's depth bounds and whose edits go back through the internal A-scan
 * window's SetWindow. The constructor subscribes to the unit color, builds a unit converter from
 * the correction type, total velocity and refracted angle, and then builds both properties with
 * one shared builder under a notification lock. The converter has to exist before the properties,
 * since each property takes its target unit and converter. Dispose unsubscribes, then releases the
 * converter, both properties and finally the lock.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using UltrasoundFoundation;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// ContextAscanWindowReader:
    /// The current context AscanWindow model unchangeable class reader
    /// </summary>
    internal sealed class ContextAscanWindowReader : IAscanWindowReader, IDisposable
    {
        private readonly NumericProperty<double> _start;
        private readonly NumericProperty<double> _range;

        /// <summary>
        /// Step choices per unit, handed to AddUnitParameters. Start and Range share the same three
        /// tables, so a change here affects both properties.
        /// </summary>
        private static readonly double[] MetricIncrements = { .01, 1.0, 5.0, 10.0, 50.0 };
        private static readonly double[] ImperialIncrements = { 0.001, 0.5, 1.0, 5.0, 10.0 };
        private static readonly double[] TimeIncrements = { .01, 1.0, 5.0, 10.0, 50.0 };

        private readonly IInternalAScanWindow _aScanWindow;
        private readonly ModelUltrasoundUnitConverter _ascanWindowUnitConverter;
        private readonly IContext _businessContext;
        private readonly NotificationLock _notificationLock;

        public INumericProperty<double> Start
        {
            get { return _start; }
        }
        public INumericProperty<double> Range
        {
            get { return _range; }
        }
        
        public ContextAscanWindowReader(IContext businessContext, IInternalAScanWindow aScanWindow, IBoundedValue<double> totalVelocity)
        {
            // Wraps the shared property-changed lock and is handed to the builder. It is disposed
            // last in Dispose, after the properties built with it.
            _notificationLock = new NotificationLock(NotificationLockProvider.Instance.PropertyChangedLock);
            _businessContext = businessContext;
            _aScanWindow = aScanWindow;

            if (_aScanWindow != null)
            {
                _aScanWindow.UltrasoundUnitTypeSettings.UnitColor.ValueChanged += OnUnitColorValueChanged;
            }

            // One builder serves both properties, and each Initialize method calls Reset first.
            // The using block disposes the builder once both properties are built.
            using (Tool.BuilderUtils.CreateNumericPropertyBuilder<double>(out var builder, _notificationLock))
            {
                // Must run before InitializeStart and InitializeRange, because both read
                // _ascanWindowUnitConverter.UltrasoundUnitConverter for their unit and converter.
                InitializeUnitConverters(out _ascanWindowUnitConverter, totalVelocity);
                InitializeStart(out _start, businessContext.AscanWindow.StartInDepth, builder, _aScanWindow.UltrasoundCorrectionType.Value);
                InitializeRange(out _range, businessContext.AscanWindow.RangeInDepth, builder, _aScanWindow.UltrasoundCorrectionType.Value);
            }
        }

        /// <summary>
        /// Unsubscribing comes first, so a late color change cannot reach properties that are
        /// already disposed.
        /// </summary>
        public void Dispose()
        {
            if (_aScanWindow != null)
            {
                _aScanWindow.UltrasoundUnitTypeSettings.UnitColor.ValueChanged -= OnUnitColorValueChanged;
            }

            _ascanWindowUnitConverter?.Dispose();
            _start?.Dispose();
            _range?.Dispose();

            _notificationLock?.Dispose();
        }

        /// <summary>
        /// Rewrites the whole window, keeping the current Range value, point quantity,
        /// automatic-point flag and refracted angle. Only the start changes.
        /// </summary>
        private void SetStart(double value)
        {
            _aScanWindow.SetWindow(value, Range.Value, _aScanWindow.PointQuantity.Value, _aScanWindow.AutomaticPointQuantity.Value, _businessContext.BeamPositioning.RefractedAngle.Value);
        }

        /// <summary>
        /// Mirror of SetStart: keeps the current Start value and replaces only the range in the
        /// SetWindow call.
        /// </summary>
        private void SetRange(double value)
        {
            _aScanWindow.SetWindow(Start.Value, value, _aScanWindow.PointQuantity.Value, _aScanWindow.AutomaticPointQuantity.Value, _businessContext.BeamPositioning.RefractedAngle.Value);
        }

        private void InitializeStart(out NumericProperty<double> numericProperty, IBoundedValue<double> boundedValue, NumericPropertyBuilder<double> builder, UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            // The property reads from the context's bounded start value, but the delegated setter
            // routes edits to SetStart instead of writing that value directly. The color is taken
            // from the correction type once, at build time, and later replaced by
            // OnUnitColorValueChanged.
            numericProperty = builder
                .Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(_ascanWindowUnitConverter.UltrasoundUnitConverter.TargetUnit)
                .AddUnitParameters(UnitType.Millimeter, MetricIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, ImperialIncrements, 1.0, 3)
                .AddUnitParameters(UnitType.Microsecond, TimeIncrements, 1.0, 2)
                .SetColor(AScanWindow.GetColorAccordingToUltrasoundCorrectionType(ultrasoundCorrectionType))
                .SetUnitConverter(_ascanWindowUnitConverter.UltrasoundUnitConverter)
                .SetDelegatedSetter(SetStart, true)
                .BuildResult(nameof(Start));
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeStart));
        }

        private void InitializeRange(out NumericProperty<double> numericProperty, IBoundedValue<double> boundedValue, NumericPropertyBuilder<double> builder, UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            numericProperty = builder
                .Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(_ascanWindowUnitConverter.UltrasoundUnitConverter.TargetUnit)
                .AddUnitParameters(UnitType.Millimeter, MetricIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, ImperialIncrements, 1.0, 3)
                .AddUnitParameters(UnitType.Microsecond, TimeIncrements, 1.0, 2)
                .SetColor(AScanWindow.GetColorAccordingToUltrasoundCorrectionType(ultrasoundCorrectionType))
                .SetUnitConverter(_ascanWindowUnitConverter.UltrasoundUnitConverter)
                .SetDelegatedSetter(SetRange, true)
                .BuildResult(nameof(Range));
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeRange));
        }

        /// <summary>
        /// Converts from the unit of the context's start depth, applying half-path and true-depth
        /// angle correction. It follows the live refracted angle, the total velocity and the
        /// window's correction-type value.
        /// </summary>
        private void InitializeUnitConverters(out ModelUltrasoundUnitConverter ascanWindowUnitConverter, IObservableValue<double> totalVelocity)
        {
            var refractedAngle = _businessContext.BeamPositioning.RefractedAngle;
            ascanWindowUnitConverter = new ModelUltrasoundUnitConverter(
                _aScanWindow.UltrasoundUnitTypeSettings.UltrasoundCorrectionTypeValue,
                totalVelocity,
                _businessContext.AscanWindow.StartInDepth.Unit,
                PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth,
                refractedAngle);
        }

        /// <summary>
        /// Applies the new unit color to both Start and Range, overriding the color chosen from the
        /// correction type at construction.
        /// </summary>
        private void OnUnitColorValueChanged(object sender, EventArgs e)
        {
            var color = _aScanWindow.UltrasoundUnitTypeSettings.UnitColor.Value;

            _start.Color = color;
            _range.Color = color;
        }
    }
}
