using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Implements the data cursor.
    /// The goal of this class is to give the data cursor position.
    /// It gives GroupDataCursorPosition or inspection encoder position (if Pipeline) depending the state machine.
    /// </summary>
    public sealed class DataCursor : ICursor, IDisposable
    {
        //_______________________________________________________________________
        private readonly IBoundedValue<double> _distanceCursorPositionValue;
        private readonly IObservableValue<double> _probeOffsetValue;
        private readonly INumericProperty<double> _inspectionEncoderPosition;
        /// <summary>
        /// Decorator whose source is swapped between the encoder position and the distance cursor
        /// property, so Position keeps one identity for binders.
        /// </summary>
        private readonly NumericPropertyDecorator<double> _position;
        //_______________________________________________________________________

        public INumericProperty<double> Position => _position;
        //_______________________________________________________________________

        private readonly NumericProperty<double> _distanceCursorPositionProperty;
        private IInternalStateMachine _stateMachine;
        private readonly double _offsetMillimeterConversionFactor;
        //_______________________________________________________________________

        private readonly CustomUnitConverter<double> _unitConverter;
        //_______________________________________________________________________

        /// <summary>
        /// Instantiates a new DataCursor.
        /// NOTE: Put the cursor at the position defined by the enconder.
        /// If no encoder use, distanceDataCursor is used.
        /// </summary>
        /// <param name="inspectionEncoderPosition">
        /// The inspection Encoder of the model.
        /// </param>
        /// <param name="distanceDataCursor">
        /// The Acquisition model encoder.
        /// </param>
        /// <param name="probeOffset">
        /// Probe scan offset. Only use if no encoder are in use.
        /// </param>
        public DataCursor(INumericProperty<double> inspectionEncoderPosition, IBoundedValue<double> distanceDataCursor, IObservableValue<double> probeOffset)
        {
            if (inspectionEncoderPosition == null)
                throw new ArgumentNullException(nameof(inspectionEncoderPosition));
            if (distanceDataCursor == null)
                throw new ArgumentNullException(nameof(distanceDataCursor));
            if (probeOffset == null)
                throw new ArgumentNullException(nameof(probeOffset));
            // Taken once, so a later change of the probe offset unit is not reflected.
            _offsetMillimeterConversionFactor = UnitUtils.GetConversionFactor(probeOffset.Unit, UnitType.Millimeter);
            _inspectionEncoderPosition = inspectionEncoderPosition;
            _distanceCursorPositionValue = distanceDataCursor;
            _probeOffsetValue = probeOffset;
            // Must run after the fields above are set because the converter callbacks read the
            // encoder and offset.
            InitializeDistanceCursorPosition(out _distanceCursorPositionProperty, out _unitConverter);
            _position = new NumericPropertyDecorator<double>(_distanceCursorPositionProperty);

            // The converter depends on the offset, so offset changes must trigger a recompute.
            _probeOffsetValue.ValueChanged += OnProbeScanOffsetValueChanged;
        }
        //_______________________________________________________________________

        public void Dispose()
        {
            if (_stateMachine != null)
            {
                _stateMachine.StateChanged -= OnStateChanged;
            }
            _position?.Dispose();
            _distanceCursorPositionProperty?.Dispose();
            _probeOffsetValue.ValueChanged -= OnProbeScanOffsetValueChanged;
        }
        //_______________________________________________________________________

        public void SetStateMachine(IInternalStateMachine stateMachine)
        {
            // A null state machine is ignored and any earlier one stays attached.
            if (stateMachine == null)
                return;
            _stateMachine = stateMachine;
            // Setting a second machine leaves the first one subscribed; only the last is
            // unsubscribed in Dispose.
            _stateMachine.StateChanged += OnStateChanged;
            SwapCursorPositionSource();
        }
        //_______________________________________________________________________

        private void OnStateChanged()
        {
            SwapCursorPositionSource();
        }

        /// <summary>
        /// Swaps the cursor position if needed depending of observer state and pipeline data.
        /// </summary>
        public void SwapCursorPositionSource()
        {
            if (_stateMachine == null)
                return;
            // In analysis, encoders giving a distance still drive the cursor; otherwise the
            // acquisition distance does. Any other state always follows the encoder.
            if (_stateMachine.CurrentState == State.Analysis)
            {
                if (UnitUtils.GetUnitTypeCategory(_inspectionEncoderPosition.Unit) == UnitCategory.Length)
                {
                    _position.SwapSource(_inspectionEncoderPosition);
                }
                else
                {
                    _position.SwapSource(_distanceCursorPositionProperty);
                }
            }
            else
            {
                _position.SwapSource(_inspectionEncoderPosition);
            }
        }

        /// <summary>
        /// Initialize the data cursor position property.
        /// The property gives the data position to display according to the unit.
        /// </summary>
        /// <param name="dataCursorPosition">
        /// The output property to initialize.
        /// </param>
        /// <param name="unitConverter">
        /// The unit converter to use.
        /// </param>
        private void InitializeDistanceCursorPosition(out NumericProperty <double> dataCursorPosition, out CustomUnitConverter<double> unitConverter)
        {
            // Display unit is read once here; the millimetre side of the converter (the inspection
            // keeps its positions in millimetres) applies the probe offset.
            unitConverter = new CustomUnitConverter<double>(Units.Instance.DistanceUnitType.ChoiceValue.Value, UnitType.Millimeter,
                ConvertInspectionCursorToGroupCursor, ConvertGroupCursorToInspectionCursor );

            dataCursorPosition = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(_distanceCursorPositionValue)
                .SetReadonly(false)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter,
                    new [] {0.01, 0.1, 1.0, 10.0}, 1.0, 2)
                .AddUnitParameters(UnitType.Inch,
                    new[] {0.001, 0.05, 0.5, 1.0}, 0.5, 3)
                .SetUnitConverter(unitConverter)
            .BuildResult("DataCursorPosition");

            dataCursorPosition.UpdateDebugInformation(GetType().FullName, nameof(InitializeDistanceCursorPosition));
        }
        //_______________________________________________________________________

        private double ConvertInspectionCursorToGroupCursor(double valueInMillimeter)
        {
            // Offset is added only without a Pipeline encoder, e.g. 500 mm with a 20 mm offset
            // shows 520 mm.
            return _inspectionEncoderPosition.Unit == UnitType.Meter
                ? valueInMillimeter
                : valueInMillimeter + _probeOffsetValue.Value * _offsetMillimeterConversionFactor;
        }
        //_______________________________________________________________________

        private double ConvertGroupCursorToInspectionCursor(double valueInMillimeter)
        {
            // Inverse of the conversion above, so writing 520 mm stores 500 mm with a 20 mm offset.
            return _inspectionEncoderPosition.Unit == UnitType.Meter
                ? valueInMillimeter
                : valueInMillimeter - _probeOffsetValue.Value * _offsetMillimeterConversionFactor;
        }
        //_______________________________________________________________________
        private void OnProbeScanOffsetValueChanged(object sender, EventArgs args)
        {
            // We need to tell the unit converter that it must recompute.
            _unitConverter.ForceRaiseChanged();
        }
    }
}
