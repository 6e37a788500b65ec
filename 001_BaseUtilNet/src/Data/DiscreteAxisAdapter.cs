/*
 * Presents a discrete axis through a value converter so that its real-valued positions read in
 * another scale. ConvertibleDiscreteAxis converts on every read: values leaving the source axis go
 * through Convert, and values entering it go through ConvertBack. UnitConvertibleDiscreteAxis
 * builds such an axis with a UnitConverter between a target unit and the source axis unit, and
 * rebuilds it when the source unit changes. Both classes listen for change events from what they
 * wrap and re-raise Changed with themselves as sender; Dispose removes those handlers.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Data
{
    public sealed class ConvertibleDiscreteAxis : IReadOnlyDiscreteAxis, IDiscreteToRealConverter, IDisposable
    {
        #region Constants

        private const string NotSupportedExceptionMessage = "Not supported : not required now.";

        #endregion

        #region Fields

        readonly IReadOnlyDiscreteAxis _sourceAxis;
        readonly IValueConverter<double> _sourceConverter;

        #endregion

        #region Properties

        /// <summary>
        /// Computed on each read with no caching, so changes to the source axis or the converter
        /// show up at once.
        /// </summary>
        public double Resolution => _sourceConverter.Convert(_sourceAxis.Resolution);
        /// <summary>
        /// Count, IsEmpty and Unit pass through unconverted, so Unit still reports the source axis
        /// unit.
        /// </summary>
        public int Count => _sourceAxis.Count;
        public bool IsEmpty => _sourceAxis.IsEmpty;
        public UnitType Unit => _sourceAxis.Unit;
        public double Start => _sourceConverter.Convert(_sourceAxis.Start);
        public double End => _sourceConverter.Convert(_sourceAxis.End);
        public double Range => _sourceConverter.Convert(_sourceAxis.Range);
        #endregion

        #region Constructors

        public ConvertibleDiscreteAxis(IReadOnlyDiscreteAxis sourceAxis, IValueConverter<double> sourceConverter)
        {
            sourceAxis.ThrowIfNull(nameof(sourceAxis));
            sourceConverter.ThrowIfNull(nameof(sourceConverter));

            _sourceAxis = sourceAxis;
            _sourceConverter = sourceConverter;

            // Subscribing in the constructor ties this object to both sources until Dispose is
            // called.
            Subscribe();
        }

        #endregion

        #region Methods

        public IReadOnlyAxis CloneAxis()
        {
            throw new NotSupportedException(NotSupportedExceptionMessage);
        }

        public IReadOnlyDiscreteAxis CloneDiscreteAxis()
        {
            throw new NotSupportedException(NotSupportedExceptionMessage);
        }

        public bool IsValueMatchResolution(double value)
        {
            var valueConverted = _sourceConverter.ConvertBack(value);
            var isMatch = _sourceAxis.IsValueMatchResolution(valueConverted);
            return isMatch;
        }

        /// <summary>
        /// Index to value: the source axis maps the index first, then the converter maps the
        /// result. For example, if the source gives 1.5 for index 3 and the converter multiplies by
        /// 1000, the result is 1500.
        /// </summary>
        public double ToDouble(int value)
        {
            var valueConverted = _sourceAxis.ToDouble(value);
            var result = _sourceConverter.Convert(valueConverted);
            return result;
        }

        /// <summary>
        /// Value to index runs the reverse path: ConvertBack first, then the source axis turns the
        /// converted value into an index.
        /// </summary>
        public int ToInt(double value)
        {
            var valueConverted = _sourceConverter.ConvertBack(value);
            var result = _sourceAxis.ToInt(valueConverted);
            return result;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            UnSubscribe();
        }

        #endregion

        #region Subscription

        private void Subscribe()
        {
            _sourceAxis.Changed += OnSourceAxisChanged;
            _sourceConverter.Changed += OnConverterChanged;
        }

        private void UnSubscribe()
        {
            _sourceAxis.Changed -= OnSourceAxisChanged;
            _sourceConverter.Changed -= OnConverterChanged;
        }

        #endregion

        #region Events Management

        private void OnConverterChanged(object sender, EventArgs e)
        {
            RaiseChanged();
        }

        private void OnSourceAxisChanged(object obj)
        {
            RaiseChanged();
        }

        #endregion

        #region Events

        public event Action<object> Changed;

        private void RaiseChanged()
        {
            this.Changed?.Invoke(this);
        }

        #endregion
    }

    public sealed class UnitConvertibleDiscreteAxis : IReadOnlyDiscreteAxis, IDiscreteToRealConverter, IDisposable
    {
        #region Constants

        private const string NotSupportedExceptionMessage = "Not supported : not required now.";

        #endregion

        #region Fields

        readonly IReadOnlyDiscreteAxis _sourceAxis;
        ConvertibleDiscreteAxis _convertibleAxis;
        UnitConverter<double> _unitConverter;

        #endregion

        #region Properties

        public double Resolution => _convertibleAxis.Resolution;
        public int Count => _convertibleAxis.Count;
        public bool IsEmpty => _convertibleAxis.IsEmpty;
        public UnitType Unit { get; }
        public UnitType SourceUnitType => _sourceAxis.Unit;

        public double Start => _convertibleAxis.Start;

        public double End => _convertibleAxis.End;

        public double Range => _convertibleAxis.Range;
        #endregion

        #region Constructors

        public UnitConvertibleDiscreteAxis(IReadOnlyDiscreteAxis sourceAxis, UnitType targetUnitType)
        {
            sourceAxis.ThrowIfNull(nameof(sourceAxis));

            Unit = targetUnitType;
            _sourceAxis = sourceAxis;

            // The converter gets the target unit first and the source axis unit second; its
            // SourceUnit is later compared with the source axis unit to detect a unit change.
            _unitConverter = new UnitConverter<double>(targetUnitType, _sourceAxis.Unit);
            _convertibleAxis = new ConvertibleDiscreteAxis(_sourceAxis, _unitConverter);

            Subscribe();
        }

        #endregion

        #region Methods

        public IReadOnlyAxis CloneAxis()
        {
            throw new NotSupportedException(NotSupportedExceptionMessage);
        }

        public IReadOnlyDiscreteAxis CloneDiscreteAxis()
        {
            throw new NotSupportedException(NotSupportedExceptionMessage);
        }

        public bool IsValueMatchResolution(double value) => _convertibleAxis.IsValueMatchResolution(value);
        public double ToDouble(int value) => _convertibleAxis.ToDouble(value);
        public int ToInt(double value) => _convertibleAxis.ToInt(value);
        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Disposing the inner axis detaches it from the source axis and from the converter.
            _convertibleAxis.Dispose();
            UnSubscribe();
        }

        #endregion

        #region Subscription

        private void Subscribe()
        {
            _convertibleAxis.Changed += OnConvertibleAxisChanged;
        }

        private void UnSubscribe()
        {
            _convertibleAxis.Changed -= OnConvertibleAxisChanged;
        }

        #endregion

        #region Events Management

        private void OnConvertibleAxisChanged(object obj)
        {
            // A changed source unit makes the current converter stale, so the converter and inner
            // axis are rebuilt; otherwise the event is simply forwarded.
            if (this.SourceUnitType != _unitConverter.SourceUnit)
            {
                _unitConverter = new UnitConverter<double>(this.Unit, _sourceAxis.Unit);

                // Unsubscribe before the inner axis is replaced, so the handler leaves the old
                // instance and is attached only to the new one; disposing the old axis also
                // detaches it from the source axis and the old converter.
                UnSubscribe();
                _convertibleAxis.Dispose();
                _convertibleAxis = new ConvertibleDiscreteAxis(_sourceAxis, _unitConverter);
                Subscribe();
            }

            this.Changed?.Invoke(this);
        }

        #endregion

        #region Events

        public event Action<object> Changed;

        #endregion
    }


}
