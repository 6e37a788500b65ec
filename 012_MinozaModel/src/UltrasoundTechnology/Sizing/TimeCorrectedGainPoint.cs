/*
 * Holds one gain curve point as gain and position properties bound to a business sizing point. The
 * constructor builds only the availability and deletion-selection flags. Value and Position stay
 * null until InitializeContextSource, which is editable and tied to a curve editor, or
 * InitializeReadOnlyWithoutCurveEditor is called. In the editable setup, reads come from the
 * business point through delegates. Each write selects that point in the curve editor, sets the
 * editor's current gain or position, then raises PointPropertiesChanged. Setting IsAvailable
 * toggles read-only on both properties.
 */
using System;
using Minoza.BusinessCore.Calibration;
using System.Linq;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Hold our point and its relation with the business layer.
    /// </summary>
    internal class TimeCorrectedGainPoint : ISizingPointEditor
    {
        #region Properties
        /// <summary>
        /// Gain in decibels, null until one of the Initialize methods builds it and rebuilt on each
        /// such call.
        /// </summary>
        private NumericProperty<double> _value;
        /// <summary>
        /// Gets the value of the point.
        /// </summary>
        public INumericProperty<double> Value
        {
            get { return _value; }
        }
        #endregion
        
        #region Properties
        readonly private ValueProperty<bool> _isSelectedForDeletion;
        /// <summary>
        /// Gets the stored selection state of the value.
        /// </summary>
        public IValueProperty<bool> IsSelectedForDeletion
        {
            get
            {
                return _isSelectedForDeletion;
            }
        }
        
        /// <summary>
        /// Backing flag for IsAvailable, starting true; it is read and written only through the
        /// delegated accessor built in the constructor.
        /// </summary>
        bool _isAvailable;
        readonly private ValueProperty<bool> _isAvailableProperty;
        readonly ObservableValue<bool> _isAvailableValue;
        public IValueProperty<bool> IsAvailable
        {
            get
            {
                return _isAvailableProperty;
            }
        }

        public IValueProperty<bool> CanRemove
        {
            get
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Step sets offered on Position: Increments for millimetres, ImperialIncrements for
        /// nanoseconds and microseconds.
        /// </summary>
        private static readonly double[] Increments = {0.01, 0.1, 1, 10};
        private static readonly double[] ImperialIncrements = {0.001, 0.05, 0.5, 1};

        private NumericProperty<double> _position;
        /// <summary>
        /// Source values under the two properties; their accessors close over the business point
        /// passed to the last Initialize call.
        /// </summary>
        private BoundedValue<double> _gainValue;
        private BoundedValue<double> _positionValue;
        readonly ObservableValue<bool> _isSelectedForDeletionValue;

        /// <summary>
        /// Gets the horizontal position on the point.
        /// </summary>
        public INumericProperty<double> Position
        {
            get { return _position; }
        }

        /// <summary>
        /// TimeCorrectedGainPoint constructor.
        /// </summary>
        public TimeCorrectedGainPoint()
        {
            _isAvailable = true;
            // The accessor reads _isAvailable and routes every write to UpdateAvailability, so
            // IsAvailable has no storage of its own.
            _isAvailableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .SetValue(new DelegatedValueAccessor<bool>(() => _isAvailable, UpdateAvailability)).BuildResult(nameof(IsAvailable));
            _isAvailableProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>().SetSourceValue(_isAvailableValue).SetReadOnly(false).BuildResult($"{nameof(IsAvailable)}_Property");

            // Deletion selection starts false and is only stored here; nothing in this class reads
            // it.
            _isSelectedForDeletionValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().SetValue(false).BuildResult($"{nameof(IsSelectedForDeletion)}");
            _isSelectedForDeletion = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>().SetSourceValue(_isSelectedForDeletionValue).SetReadOnly(false).BuildResult($"{nameof(IsSelectedForDeletion)}_Property");
            _isSelectedForDeletion.UpdateDebugInformation(GetType().FullName);
        }

        /// <summary>
        /// Raised after an accepted gain or position write in the editable setup, naming Value or
        /// Position. A dropped duplicate position raises nothing.
        /// </summary>
        internal event System.ComponentModel.PropertyChangedEventHandler PointPropertiesChanged;
        /// <summary>
        /// Dereferences _value and _position, so it relies on an Initialize method having run
        /// before availability is changed.
        /// </summary>
        private void UpdateAvailability(bool isAvailable)
        {
            _isAvailable = isAvailable;
            // IsAvailable.Value reads back _isAvailable, already set on the line above, so both
            // lines apply the same flag.
            _value.IsReadOnly = !IsAvailable.Value;
            _position.IsReadOnly = !isAvailable;
        }

        /// <summary>
        /// Connect this model to the business.
        /// </summary>
        /// <param name="businessPoint">The point from the curve editor to connect the model to.</param>
        /// <param name="curveEditor">The curve editor the point belongs to.</param>
        /// <param name="positionModelToBusinessConverter"> The converter to use for position unit.</param>
        internal void InitializeContextSource(IReadOnlySizingPoint businessPoint, ITimeCorrectedGainCurveEditor curveEditor, IUnitConverter<double> positionModelToBusinessConverter)
        {
            // Gain has no effective bounds, only a fixed 0.1 resolution, which matches the one
            // decimal digit shown by _value.
            _gainValue = new BoundedValueBuilder<double>()
                                 .Reset()
                                 .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                                 .SetFixedResolution(0.1)
                                 .SetValue(() => businessPoint.Value, gain =>
                                                                      {
                                                                          // The point is selected before the editor's
                                                                          // current-point gain is written; the position setter
                                                                          // below uses the same order.
                                                                          curveEditor.SelectPoint(businessPoint);
                                                                          curveEditor.CurrentPointGain.Value = gain;
                                                                          // Raised only once the curve editor has received the
                                                                          // new gain.
                                                                          PointPropertiesChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Value)));
                                                                      })
                                 .SetUnitType(UnitType.Decibel)
                                 .BuildResult(nameof(Value));

            _value = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().Reset()
                                  .SetReadonly(true == !IsAvailable.Value).SetSourceValue(_gainValue)
                                  .SetDecimalDigits(1)
                                  .SetUnit(UnitType.Decibel)
                                  .SetIncrementPreDefined(new[] { 0.1, 0.5, 1.0, 5.0, 10.0 })
                                  .BuildResult("Gain_Property");
            _value.UpdateDebugInformation(GetType().FullName);
            _value.IncrementsChoice.Value = 1;


            // Position is held in microseconds here, while the property below shows it in the
            // converter's target unit through the given converter.
            _positionValue = new BoundedValueBuilder<double>()
                .Reset()
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .SetValue(() => businessPoint.Position,
                          time =>
                          {
                              curveEditor.SelectPoint(businessPoint);
                              // Comparing against double.Epsilon, the smallest positive double,
                              // matches only an exactly equal position. With points at 2 and 5 µs,
                              // moving this point to 5 is dropped silently, as is rewriting its
                              // own current position, while 5.0000001 goes through.
                              IReadOnlySizingPoint duplicatedPoint = curveEditor.Curve.Points.FirstOrDefault(r => Math.Abs(r.Position - time) < double.Epsilon);
                              if (duplicatedPoint != null)
                              {
                                  return;
                              }
                              curveEditor.CurrentPointPosition.Value = time;
                              PointPropertiesChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Position)));
                          })
                .SetUnitType(UnitType.Microsecond)
                .BuildResult(nameof(Position));

            // Unlike _value, this property is built with the diagnostic logging handler.
            _position = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging).Reset()
                                  .SetReadonly(true == !IsAvailable.Value).SetSourceValue(_positionValue)
                                  .SetUnit(positionModelToBusinessConverter.TargetUnit)
                                  .AddUnitParameters(UnitType.Nanosecond, ImperialIncrements, 0.05, decimalDigit: 3)
                                  .AddUnitParameters(UnitType.Millimeter, Increments, 1.0, decimalDigit: 2)
                                  .AddUnitParameters(UnitType.Microsecond, ImperialIncrements, 0.05, decimalDigit: 3)
                                  .SetUnitConverter(positionModelToBusinessConverter)
                                  .BuildResult($"{nameof(Position)}_Property");
            _position.UpdateDebugInformation(GetType().FullName);
        }
        /// <summary>
        /// Builds the same two properties for display only. There is no curve editor, no setter and
        /// no PointPropertiesChanged, and both the source values and the properties are read-only.
        /// UpdateAvailability can still flip IsReadOnly on the properties.
        /// </summary>
        internal void InitializeReadOnlyWithoutCurveEditor(IReadOnlySizingPoint businessPoint, IUnitConverter<double> positionModelToBusinessConverter)
        {
            _gainValue = new BoundedValueBuilder<double>()
                                 .Reset()
                                 .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                                 .SetValue(() => businessPoint.Value)
                                 .SetFixedResolution(0.1)
                                 .SetReadOnly(true)
                                 .SetUnitType(UnitType.Decibel)
                                 .BuildResult(nameof(Value));

            // No predefined gain increments here, unlike the editable setup.
            _value = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().Reset()
                                  .SetReadonly(true).SetSourceValue(_gainValue)
                                  .SetDecimalDigits(1)
                                  .SetUnit(UnitType.Decibel)
                                  .BuildResult($"{nameof(Value)}_Property");

            _positionValue = new BoundedValueBuilder<double>()
                .Reset()
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .SetValue(() => businessPoint.Position)
                .SetReadOnly(true)
                .SetUnitType(UnitType.Microsecond)
                .BuildResult(nameof(Position));


            _position = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().Reset()
                                  .SetReadonly(true).SetSourceValue(_positionValue)
                                  .SetUnit(positionModelToBusinessConverter.TargetUnit)
                                  .AddUnitParameters(UnitType.Nanosecond, ImperialIncrements, 0.05, decimalDigit: 3)
                                  .AddUnitParameters(UnitType.Millimeter, Increments, 1.0, decimalDigit: 2)
                                  .AddUnitParameters(UnitType.Microsecond, ImperialIncrements, 0.05, decimalDigit: 3)
                                  .SetUnitConverter(positionModelToBusinessConverter)
                                  .BuildResult($"{nameof(Position)}_Property");
        }
        /// <summary>
        /// The null-conditional calls let a point that was never initialized be disposed, since
        /// _value, _position and both bounded values are still null then.
        /// </summary>
        public void Dispose()
        {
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
