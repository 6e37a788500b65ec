/*
 * Exposes one sizing point's gain and position as numeric properties, along with availability and
 * deletion flags. Writes go through a curve editor: the point is selected first, the new value is
 * written, and then PointPropertiesChanged is raised. The constructor builds only the two flags.
 * InitializeContextSource must run before availability changes, because UpdateAvailability sets
 * read-only on the gain and position properties it creates.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Provides editable values for a TCG point.
    /// </summary>
    internal class TcgPointEditor : ISizingPointEditor, IDisposable
    {
        /// <summary>
        /// Metric step choices. They are used for millimeters, while microseconds and inches use
        /// the imperial set.
        /// </summary>
        private static readonly double[] Increments = { 0.01, 0.1, 1.0, 10.0 };
        private static readonly double[] ImperialIncrements = { 0.001, 0.05, 0.5, 1.0 };

        private NumericProperty<double> _value;
        private NumericProperty<double> _position;

        private BoundedValue<double> _gainValue;

        private BoundedValue<double> _positionValue;

        private bool _isAvailable;

        private readonly ValueProperty<bool> _isSelectedForDeletion;
        private readonly ValueProperty<bool> _isAvailableProperty;

        private readonly ObservableValue<bool> _isAvailableValue;
        private readonly ObservableValue<bool> _isSelectedForDeletionValue;

        /// <inheritdoc />
        public INumericProperty<double> Value => _value;

        /// <inheritdoc />
        public IValueProperty<bool> IsSelectedForDeletion => _isSelectedForDeletion;

        /// <inheritdoc />
        public IValueProperty<bool> IsAvailable => _isAvailableProperty;

        /// <inheritdoc />
        public IValueProperty<bool> CanRemove => null;

        /// <inheritdoc />
        public INumericProperty<double> Position => _position;

        /// <summary>
        /// Notifies about the point properties change.
        /// </summary>
        internal event PropertyChangedEventHandler PointPropertiesChanged;

        public TcgPointEditor()
        {
            _isAvailable = true;
            _isAvailableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .SetValue(new DelegatedValueAccessor<bool>(
                    () => _isAvailable,
                    UpdateAvailability)).BuildResult(nameof(IsAvailable));

            _isAvailableProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                .SetSourceValue(_isAvailableValue)
                .SetReadOnly(false).BuildResult(nameof(IsAvailable) + "_Property");

            _isSelectedForDeletionValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .SetValue(false).BuildResult($"{IsSelectedForDeletion}");

            _isSelectedForDeletion = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                .SetSourceValue(_isSelectedForDeletionValue)
                .SetReadOnly(false).BuildResult(nameof(IsSelectedForDeletion) + "_Property");
            _isSelectedForDeletion.UpdateDebugInformation(GetType().FullName, ".ctor");
        }

        private void UpdateAvailability(bool isAvailable)
        {
            _isAvailable = isAvailable;
            // Both editable properties become read-only whenever the point is unavailable.
            _value.IsReadOnly = !IsAvailable.Value;
            _position.IsReadOnly = !isAvailable;
        }

        internal void InitializeContextSource(
            IReadOnlySizingPoint businessPoint,
            ITimeCorrectedGainCurveEditor curveEditor,
            IUnitConverter<double> positionModelToBusinessConverter)
        {
            // The boundary runs from double.MinValue to double.MaxValue, so gain is not limited
            // here. Resolution is fixed at 0.1 dB.
            _gainValue = new BoundedValueBuilder<double>()
                .Reset()
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .SetFixedResolution(0.1)
                .SetValue(
                    () => businessPoint.Value,
                    gain =>
                    {
                        // The point is selected first because CurrentPointGain writes to whichever
                        // point the curve editor has selected.
                        curveEditor.SelectPoint(businessPoint);
                        curveEditor.CurrentPointGain.Value = gain;
                        PointPropertiesChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));

                    }).SetUnitType(UnitType.Decibel)
                .BuildResult(nameof(Value));

            _value = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .Reset()
                .SetReadonly(!IsAvailable.Value)
                .SetSourceValue(_gainValue)
                .SetDecimalDigits(1)
                .SetUnit(UnitType.Decibel)
                .SetIncrementPreDefined(new[] { 0.1, 0.5, 1.0, 5, 10.0 })
                .BuildResult("Gain_Property");
            _value.UpdateDebugInformation(GetType().FullName, nameof(InitializeContextSource));
            // Picks 1.0 dB from the predefined steps as the starting increment.
            _value.IncrementsChoice.Value = 1.0;

            _positionValue = new BoundedValueBuilder<double>()
                .Reset()
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .SetValue(() => businessPoint.Position,
                    (time) =>
                    {
                        curveEditor.SelectPoint(businessPoint);
                        // A move onto a position already held by a curve point is skipped. Since
                        // the tolerance is double.Epsilon, this catches only exactly equal
                        // positions, and the point stays where it was.
                        var existingPoint = curveEditor.Curve.Points.FirstOrDefault(r => Math.Abs(r.Position - time) < double.Epsilon);
                        if (existingPoint != null)
                        {
                            return;
                        }

                        // The event is raised only when the position was actually written, not for
                        // a skipped duplicate.
                        curveEditor.CurrentPointPosition.Value = time;
                        PointPropertiesChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
                    }).SetUnitType(UnitType.Second)
                .BuildResult(nameof(Position));

            // The displayed unit is the converter's target unit, and values are converted between
            // model and business units by that converter. Each unit gets its own step set, default
            // step and digit count, such as millimeters at 1.0 with two digits.
            _position = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetReadonly(!IsAvailable.Value)
                .SetSourceValue(_positionValue)
                .SetUnit(positionModelToBusinessConverter.TargetUnit)
                .AddUnitParameters(UnitType.Microsecond, ImperialIncrements, 0.05, 3)
                .AddUnitParameters(UnitType.Millimeter, Increments, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, ImperialIncrements, 0.05, 3)
                .SetUnitConverter(positionModelToBusinessConverter)
                .BuildResult(nameof(Position) + "_Property");

            _position.UpdateDebugInformation(GetType().FullName, nameof(InitializeContextSource));
        }

        public void Dispose()
        {
            // Null-conditional calls let Dispose run even if InitializeContextSource never created
            // the gain and position objects.
            _value?.Dispose();
            _position?.Dispose();
            _isSelectedForDeletion?.Dispose();
            _isAvailableProperty?.Dispose();
            _isAvailableValue?.Dispose();
            _isSelectedForDeletionValue?.Dispose();
            _gainValue?.Dispose();
            _positionValue?.Dispose();
        }
    }
}
