/*
 * Presents two simulated encoder positions, the first and second encoders with identifiers 0 and
 * 1. Outside manual mode they follow the inspection's scan and index positions. In manual mode the
 * user edits them and each edit goes to the business encoding's encoder simulation. Positions are
 * stored in millimetres in private fields. SwitchUnit swaps the display between millimetres and
 * encoder ticks, with converters that look up each encoder's resolution at conversion time. The
 * second encoder is updated, notified and made editable only for raster inspections. The
 * constructor subscribes to scan, index and index-cell-resolution changes, and Dispose removes
 * those handlers.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using System;

namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// The two position properties read and write the millimetre fields below through delegates.
    /// Unit parameters decide what the UI sees.
    /// </summary>
    public sealed class EncoderSimulation : IEncoderSimulation, IDisposable
    {
        #region members

        /// <summary>
        /// Source of the scan and index positions followed outside manual mode.
        /// </summary>
        private readonly IInspection _inspection;
        /// <summary>
        /// Supplies the inspection type, the encoder dictionary used for resolution lookups, and
        /// the encoder simulation that receives positions and the simulation type.
        /// </summary>
        private readonly IEncoding _businessEncoding;
        private readonly EncoderIdentifierConverter _encoderIdentifierConverter;
        /// <summary>
        /// Display unit, either Millimeter or EncoderTick. It starts as Millimeter and only
        /// SwitchUnit toggles it.
        /// </summary>
        private BaseUtil.Net.Unit.UnitType _encoderPositionUnit;
        private readonly IDataArea _dataArea;
        /// <summary>
        /// One shared instance given to both properties at creation and again whenever SwitchUnit
        /// returns to millimetres.
        /// </summary>
        private readonly UnitParameters<double> _mmUnitParameters;
        private readonly SimpleNumericProperty<double> _firstEncoderPosition;
        private readonly SimpleNumericProperty<double> _secondEncoderPosition;
        /// <summary>
        /// Choice value whose getter and setter delegate to _encoderSimulationTypeValue and
        /// SetEncoderSimulationType.
        /// </summary>
        private readonly BaseUtil.Net.Value.ChoiceValue<EncoderSimulationType> _encoderSimulationType;

        private readonly BusinessCore.Mechanical.EncoderIdentifier _firstEncoderIdentifier;
        private readonly BusinessCore.Mechanical.EncoderIdentifier _secondEncoderIdentifier;

        /// <summary>
        /// Holds default(EncoderSimulationType) until the choice value's setter changes it. The
        /// setter returns early when asked to store the same value.
        /// </summary>
        private EncoderSimulationType _encoderSimulationTypeValue;
        /// <summary>
        /// Always in millimetres, whatever the display unit. The tick converters handle translation
        /// only at the property boundary.
        /// </summary>
        private double _firstEncoderPositionValue;
        private double _secondEncoderPositionValue;

        #endregion

        #region properties

        private bool IsInspectionRaster
        {
            get { return _businessEncoding.InspectionType.Value == InspectionType.Raster; }
        }

        public BaseUtil.Net.Value.Presentation.INumericProperty<double> FirstEncoderPosition
        {
            get { return _firstEncoderPosition; }
        }

        public BaseUtil.Net.Value.Presentation.INumericProperty<double> SecondEncoderPosition
        {
            get { return _secondEncoderPosition; }
        }

        public BaseUtil.Net.Value.Presentation.IChoiceProperty<EncoderSimulationType> EncoderSimulationType { get; }

        public uint FirstEncoderIdentifierValue
        {
            get { return _firstEncoderIdentifier.ToUint(); }
        }

        public uint SecondEncoderIdentifierValue
        {
            get { return _secondEncoderIdentifier.ToUint(); }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Positions start at zero millimetres and follow the inspection's scan and index positions
        /// until manual simulation is chosen. The two encoders are the business simulation's first
        /// and second encoders, 0 and 1.
        /// </summary>
        public EncoderSimulation(IInspection inspection, IEncoding businessEncoding, IDataArea dataArea)
        {
            _inspection = inspection;
            _businessEncoding = businessEncoding;
            _dataArea = dataArea;
            _encoderIdentifierConverter = new EncoderIdentifierConverter();
            _firstEncoderIdentifier = BusinessCore.Mechanical.EncoderIdentifier.Create(0);
            _secondEncoderIdentifier = BusinessCore.Mechanical.EncoderIdentifier.Create(1);

            _encoderPositionUnit = BaseUtil.Net.Unit.UnitType.Millimeter;
            _mmUnitParameters = DefaultUnitParameters.GetStandardMillimetersParametersNoConverter();
            _firstEncoderPosition = CreateFirstEncoderPosition();
            _secondEncoderPosition = CreateSecondEncoderPosition();

            // Offers every enum value as a choice.
            _encoderSimulationType = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<EncoderSimulationType>()
                .SetAvailableItemsLocal((EncoderSimulationType[])Enum.GetValues(typeof(EncoderSimulationType)))
                .SetValue(GetEncoderSimulationType, SetEncoderSimulationType)
                .BuildResult("EncoderSimulationType_Value");
            EncoderSimulationType = BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<EncoderSimulationType>()
                .SetSourceValue(_encoderSimulationType)
                .BuildResult("EncoderSimulationType_Property");

            // Subscriptions come last so that no handler runs before both properties and the
            // choice value exist.
            RegisterToEvents();
        }

        #endregion

        #region functions

        public void Dispose()
        {
            // Removes the three event handlers so the inspection and data area no longer call into
            // this instance.
            _encoderSimulationType?.Dispose();
            UnregisterFromEvents();
        }

        /// <summary>
        /// Toggles between the two display units. Switching to ticks gives each property its own
        /// converter, because each encoder may have a different resolution.
        /// </summary>
        public void SwitchUnit()
        {
            if (_encoderPositionUnit == BaseUtil.Net.Unit.UnitType.Millimeter)
            {
                _encoderPositionUnit = BaseUtil.Net.Unit.UnitType.EncoderTick;

                // Each converter pairs MmToTick with TickToMm for one encoder. Both look up that
                // encoder's resolution on every call, so a resolution change takes effect without
                // rebuilding the converter.
                var convertFirstEncoderTicksToMm = new DelegatedConverter<double, double>(value => MmToTick(value, _firstEncoderIdentifier), value => TickToMm(value, _firstEncoderIdentifier));
                var convertSecondEncoderTicksToMm = new DelegatedConverter<double, double>(value => MmToTick(value, _secondEncoderIdentifier), value => TickToMm(value, _secondEncoderIdentifier));

                double[] stepsArray = { 1, 10 };
                var firstEncoderUnitParameters = new UnitParameters<double>(_encoderPositionUnit, stepsArray, 1.0d, 0, convertFirstEncoderTicksToMm);
                var secondEncoderUnitParameters = new UnitParameters<double>(_encoderPositionUnit, stepsArray, 1.0d, 0, convertSecondEncoderTicksToMm);

                _firstEncoderPosition.UpdateUnitParameters(firstEncoderUnitParameters);
                _secondEncoderPosition.UpdateUnitParameters(secondEncoderUnitParameters);
            }
            else
            {
                _encoderPositionUnit = BaseUtil.Net.Unit.UnitType.Millimeter;

                // Switching back reinstates the shared millimetre parameters, which carry no
                // converter.
                _firstEncoderPosition.UpdateUnitParameters(_mmUnitParameters);
                _secondEncoderPosition.UpdateUnitParameters(_mmUnitParameters);
            }
        }

        /// <summary>
        /// Compares the converted identifier with the first encoder's value (0). Any other
        /// identifier is routed to the second encoder.
        /// </summary>
        public void SetEncoderPosition(EncoderIdentifier encoderIdentifier, double position)
        {
            if (_encoderIdentifierConverter.Convert(encoderIdentifier).Equals(FirstEncoderIdentifierValue))
            {
                // Assigns through the property, the same path a UI edit takes.
                _firstEncoderPosition.Value = position;
            }
            else
            {
                _secondEncoderPosition.Value = position;
            }
        }

        /// <summary>
        /// Raises a read-only change notification on the choice value so bound views re-query it.
        /// </summary>
        public void UpdateEncoderSimulationType()
        {
            _encoderSimulationType.NotifyReadOnlyPropertyChanged();
        }

        public void NotifyFirstEncoderReadOnlyPropertyChanged()
        {
            _firstEncoderPosition.NotifyIsReadonlyPropertyChanged();
        }

        public void NotifySecondEncoderReadOnlyPropertyChanged()
        {
            _secondEncoderPosition.NotifyIsReadonlyPropertyChanged();
        }

        public BaseUtil.Net.Unit.UnitType GetUnit()
        {
            return _encoderPositionUnit;
        }

        /// <summary>
        /// Copies the business encoding's play positions straight into the fields, taken as
        /// millimetres with no conversion. The second position applies only for raster inspections.
        /// </summary>
        public void UpdateEncodersPositionOnPlay()
        {
            UpdateEncodersPosition(GetScanOnPlayInMillimeter(), GetIndexOnPlayInMillimeter());
        }

        private SimpleNumericProperty<double> CreateFirstEncoderPosition()
        {
            Func<double> getValueFunction = () => _firstEncoderPositionValue;
            Action<double> setValueFunction = SetFirstEncoderPosition;
            // Both bounds are the Int32 range expressed as double, and the second encoder uses the
            // same bounds.
            Func<double> getMinimumFunction = () => Int32.MinValue;
            Func<double> getMaximumFunction = () => Int32.MaxValue;
            // The first encoder is editable only in manual mode and only when the inspection does
            // not use a time encoder.
            Func<bool> isReadonly = () => !IsSimulationTypeManual() || _businessEncoding.IsInspectionWithTimeEncoder();

            return new SimpleNumericProperty<double>(getValueFunction, setValueFunction, getMinimumFunction, getMaximumFunction, isReadonly, _mmUnitParameters);
        }

        private SimpleNumericProperty<double> CreateSecondEncoderPosition()
        {
            Func<double> getValueFunction = () => _secondEncoderPositionValue;
            Action<double> setValueFunction = SetSecondEncoderPosition;
            Func<double> getMinimumFunction = () => Int32.MinValue;
            Func<double> getMaximumFunction = () => Int32.MaxValue;
            // The second encoder is editable only in manual mode on a raster inspection.
            Func<bool> isReadonly = () => !IsSimulationTypeManual() || !IsInspectionTypeRaster();
            return new SimpleNumericProperty<double>(getValueFunction, setValueFunction, getMinimumFunction, getMaximumFunction, isReadonly, _mmUnitParameters);
        }

        private double GetScanOnPlayInMillimeter()
        {
            return _businessEncoding.ScanOnPlay;
        }

        private double GetIndexOnPlayInMillimeter()
        {
            return _businessEncoding.IndexOnPlay;
        }

        /// <summary>
        /// Ignores changes to other properties and ignores manual mode, so an index move does not
        /// overwrite a position the user entered.
        /// </summary>
        private void OnIndexPositionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value" || IsSimulationTypeManual())
            {
                return;
            }

            // Writes the field directly rather than going through the setter. The UI is notified,
            // but nothing is pushed to the business encoder simulation.
            _secondEncoderPositionValue = BaseUtil.Net.Unit.UnitUtils.Convert(_inspection.IndexPosition.Value, _inspection.IndexPosition.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
            _secondEncoderPosition.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Mirrors the index handler for the first encoder. It also skips time-based scan
        /// positions.
        /// </summary>
        private void OnScanPositionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value" || IsSimulationTypeManual())
            {
                return;
            }

            // A scan position in seconds is time-based and cannot be turned into millimetres,
            // so the first encoder keeps its last value.
            if(_inspection.ScanPosition.Unit == BaseUtil.Net.Unit.UnitType.Second)
            {
                return;
            }

            _firstEncoderPositionValue = BaseUtil.Net.Unit.UnitUtils.Convert(_inspection.ScanPosition.Value, _inspection.ScanPosition.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
            _firstEncoderPosition.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Only matters in tick mode, where the displayed value depends on resolution. In
        /// millimetres the display is unaffected.
        /// </summary>
        private void OnResolutionChanged(object sender, EventArgs e)
        {
            if (_encoderPositionUnit != BaseUtil.Net.Unit.UnitType.EncoderTick)
            {
                return;
            }

            // A notification alone makes the property re-read the field, which passes through the
            // tick converter with the new resolution.
            _firstEncoderPosition.NotifyValuePropertyChanged();

            if (!IsInspectionTypeRaster())
            {
                return;
            }

            _secondEncoderPosition.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Setter used by the property. Each edit sends the current pair of positions to the
        /// business simulation.
        /// </summary>
        private void SetFirstEncoderPosition(double value)
        {
            _firstEncoderPositionValue = value;
            SetBusinessEncoders();
        }

        private void SetSecondEncoderPosition(double value)
        {
            _secondEncoderPositionValue = value;
            SetBusinessEncoders();
        }

        private void SetBusinessEncoders()
        {
            // For raster, both positions go together through the two-value overload.
            if (IsInspectionRaster)
            {
                _businessEncoding.EncoderSimulation.SetEncoderPosition(_firstEncoderPositionValue, _secondEncoderPositionValue);
            }
            else
            {
                // For a non-raster inspection, the first position goes by identifier. The second
                // call returns early, so only the first encoder is sent.
                SetBusinessFirstEncoderPosition();
                SetBusinessSecondEncoderPosition();
            }
        }

        private void SetBusinessFirstEncoderPosition()
        {
            _businessEncoding.EncoderSimulation.SetEncoderPosition(_firstEncoderIdentifier, _firstEncoderPositionValue);
        }

        private void SetBusinessSecondEncoderPosition()
        {
            if (!IsInspectionTypeRaster())
            {
                return;
            }

            _businessEncoding.EncoderSimulation.SetEncoderPosition(_secondEncoderIdentifier, _secondEncoderPositionValue);
        }

        private double GetEncoderResolution(BusinessCore.Mechanical.EncoderIdentifier encoderIdentifier)
        {
            // Falls back to a resolution of 1.0 when the identifier is missing from the encoder
            // dictionary.
            if (_businessEncoding.Encoders.TryGetValue(encoderIdentifier, out var encoder))
            {
                return encoder.Resolution.Value;
            }
            return 1.0;
        }

        private EncoderSimulationType GetEncoderSimulationType()
        {
            return _encoderSimulationTypeValue;
        }

        /// <summary>
        /// Stores a new simulation type. Equal values return early, so no business call or
        /// notification repeats.
        /// </summary>
        private void SetEncoderSimulationType(EncoderSimulationType value)
        {
            if (_encoderSimulationTypeValue == value)
            {
                return;
            }

            // Tested before the new value is stored, so this branch runs when leaving manual mode.
            // It resyncs both positions to the current inspection positions. A scan position in
            // seconds keeps the first encoder's last value. For example, a scan of 25.4 mm gives
            // 25.4, while a scan of 3 s keeps the old value.
            if (IsSimulationTypeManual())
            {
                var scanPosition = _inspection.ScanPosition.Unit == BaseUtil.Net.Unit.UnitType.Second
                    ? _firstEncoderPositionValue
                    : BaseUtil.Net.Unit.UnitUtils.Convert(_inspection.ScanPosition.Value, _inspection.ScanPosition.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
                var indexPosition = BaseUtil.Net.Unit.UnitUtils.Convert(_inspection.IndexPosition.Value, _inspection.IndexPosition.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
                UpdateEncodersPosition(scanPosition, indexPosition);
            }
            _encoderSimulationTypeValue = value;
            // The business simulation receives the new type only after the fields have been
            // resynced.
            _businessEncoding.EncoderSimulation.SetEncoderSimulationType(value);

            // Whether the positions are read-only depends on the simulation type, so bound views
            // must re-query it.
            _firstEncoderPosition.NotifyIsReadonlyPropertyChanged();

            if (IsInspectionTypeRaster())
            {
                _secondEncoderPosition.NotifyIsReadonlyPropertyChanged();
            }
        }

        /// <summary>
        /// Millimetres to ticks through the business simulation, using the encoder's current
        /// resolution or 1.0 when the encoder is unknown.
        /// </summary>
        private double MmToTick(double value, BusinessCore.Mechanical.EncoderIdentifier encoderIdentifier)
        {
            return _businessEncoding.EncoderSimulation.MillimeterToTick(value, GetEncoderResolution(encoderIdentifier));
        }

        private double TickToMm(double value, BusinessCore.Mechanical.EncoderIdentifier encoderIdentifier)
        {
            return _businessEncoding.EncoderSimulation.TickToMillimeter(value, GetEncoderResolution(encoderIdentifier));
        }
        
        /// <summary>
        /// Resolution changes come from the data area's index cell resolution rather than from the
        /// encoders themselves.
        /// </summary>
        private void RegisterToEvents()
        {
            _dataArea.IndexCellResolution.ValueChanged += OnResolutionChanged;
            _inspection.ScanPosition.PropertyChanged += OnScanPositionPropertyChanged;
            _inspection.IndexPosition.PropertyChanged += OnIndexPositionPropertyChanged;
        }

        private void UnregisterFromEvents()
        {
            _dataArea.IndexCellResolution.ValueChanged -= OnResolutionChanged;
            _inspection.ScanPosition.PropertyChanged -= OnScanPositionPropertyChanged;
            _inspection.IndexPosition.PropertyChanged -= OnIndexPositionPropertyChanged;
        }

        /// <summary>
        /// Updates the fields and notifies the UI. It does not push to the business simulation. The
        /// second encoder changes only for raster inspections.
        /// </summary>
        private void UpdateEncodersPosition(double firstEncoderPosition, double secondEncoderPosition)
        {
            _firstEncoderPositionValue = firstEncoderPosition;
            _firstEncoderPosition.NotifyValuePropertyChanged();

            if (IsInspectionTypeRaster())
            {
                _secondEncoderPositionValue = secondEncoderPosition;
                _secondEncoderPosition.NotifyValuePropertyChanged();
            }
        }

        private bool IsSimulationTypeManual()
        {
            return _encoderSimulationTypeValue == Model.Inspection.Encoder.EncoderSimulationType.Manual;
        }

        /// <summary>
        /// Evaluated on every call, so a change of inspection type is picked up at once by the
        /// read-only checks and update paths.
        /// </summary>
        private bool IsInspectionTypeRaster()
        {
            return _businessEncoding.InspectionType.Value == InspectionType.Raster;
        }

        #endregion
    }
}
