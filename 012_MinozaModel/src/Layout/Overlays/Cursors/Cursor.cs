/*
 * Represents a single-axis cursor whose label text follows a numeric source value. The constructor
 * builds three independent boolean flags and a label property. It then subscribes to the source,
 * so each value change reformats the label and notifies listeners. SetLabelValueConverter can
 * later make the label show a converted value while a boolean state source is true, and recolors
 * the label with that state. All subscriptions, and optionally the position accessor, are
 * collected in one composite that Dispose releases.
 */
using System;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Position;
using Minoza.Model.Tool;
using Minoza.Model.Data;

namespace Minoza.Model.Layout.Overlays.Cursors
{
    internal sealed class Cursor : IInternalCursor
    {
        #region Constructors and Destructors

        /// <summary>
        /// Value must be assigned before CreateLabelText runs, because the initial label text is
        /// computed from it, and Color likewise feeds the label's color. A null axis or source is
        /// rejected before anything is stored.
        /// </summary>
        public Cursor(IAxis referenceAxis, LabelPosition labelPosition, Color color, INumericProperty<Double> source)
        {
            referenceAxis.ThrowIfNull(nameof(referenceAxis));
            source.ThrowIfNull(nameof(source));

            ReferenceAxis = referenceAxis;
            Color = color;
            LabelPosition = labelPosition;
            Value = source;

            IsVisible = CreateIsVisible();
            IsLabelVisible = CreateIsLabelVisible();
            IsSelected = CreateIsSelected();

            // No converter is set yet, so the initial text is the plain formatted source value.
            _labelText = CreateLabelText();

            // The trigger is kept in the composite so the cursor stops reacting to the source once
            // it is disposed.
            PropertyChangeActionTrigger valueSubscription = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(source, HandleValueChanged);
            _disposables.Add(valueSubscription);
        }

        /// <summary>
        /// Delegates to the main constructor with the accessor's Position. When ownership is taken,
        /// disposing the cursor also disposes the accessor; otherwise the caller stays responsible
        /// for it.
        /// </summary>
        public Cursor(IAxis referenceAxis, LabelPosition labelPosition, Color color, IPositionAccessor sourceAccessor, Boolean takeAccessorOwnership) : 
            this(referenceAxis, labelPosition, color, sourceAccessor.Position)
        {
            if (takeAccessorOwnership)
            {
                _disposables.Add(sourceAccessor);
            }
        }

        #endregion

        #region Public Service Methods

        /// <summary>
        /// Each call adds one more state subscription, which stays active until Dispose.
        /// </summary>
        public void SetLabelValueConverter(ILimitedValueConverter<Double> converter, Color conversionSuccessColor, IReadOnlyValueProperty<Boolean> conversionStateSource)
        {
            if (null == converter)
            {
                throw new ArgumentNullException(nameof(converter));
            }

            if (null == conversionStateSource)
            {
                throw new ArgumentNullException(nameof(conversionStateSource));
            }

            _labelValueConverter = converter;
            _conversionStateSource = conversionStateSource;

            // Refreshes the text at once so the conversion applies without waiting for the next
            // value change.
            _labelTextValue = GetLabelText();
            _labelText.NotifyValuePropertyChanged();

            // The label uses the success color only while the state is true; otherwise it falls
            // back to the cursor's own color.
            _labelText.Color = conversionStateSource.Value ? conversionSuccessColor : Color;

            PropertyChangeActionTrigger conversionStateSubscription = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(conversionStateSource, conversionState =>
                {
                    HandleConversionSourceStateChanged(conversionState, conversionSuccessColor);
                });

            _disposables.Add(conversionStateSubscription);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        #endregion

        #region IInternalCursor implementation

        public IAxis ReferenceAxis { get; }

        public Orientation LineOrientation { get; set; }

        public LabelPosition LabelPosition { get; }

        public IValueProperty<String> LabelText => _labelText;

        public INumericProperty<Double> Value { get; }

        public IValueProperty<Boolean> IsVisible { get; }

        public IValueProperty<Boolean> IsLabelVisible { get; }

        public Color Color { get; }

        public CursorUsage Usage { get; set; }

        public IValueProperty<Boolean> IsSelected { get; }

        #endregion

        #region Private Service Methods

        /// <summary>
        /// Each factory captures its own local, so the three flags have separate storage and all
        /// start false.
        /// </summary>
        private static IValueProperty<Boolean> CreateIsVisible()
        {
            Boolean isVisible = false;

            return new SimpleValueProperty<Boolean>(() => isVisible, value => isVisible = value, () => false);
        }

        private static IValueProperty<Boolean> CreateIsLabelVisible()
        {
            Boolean isLabelVisible = false;

            return new SimpleValueProperty<Boolean>(() => isLabelVisible, value => isLabelVisible = value, () => false);
        }

        private static IValueProperty<Boolean> CreateIsSelected()
        {
            Boolean isSelected = false;

            return new SimpleValueProperty<Boolean>(() => isSelected, value => isSelected = value, () => false);
        }

        private SimpleValueProperty<String> CreateLabelText()
        {
            _labelTextValue = GetLabelText();

            return new SimpleValueProperty<String>(() => _labelTextValue, value => _labelTextValue = value, () => true, UnitType.None, Color);
        }

        /// <summary>
        /// Shows the raw value when no converter is set or the state source is false. It shows the
        /// converted value when conversion succeeds and three dashes when it fails. The converter
        /// null check comes first, so the state source is never read before SetLabelValueConverter
        /// has set both fields.
        /// </summary>
        private String GetLabelText()
        {
            Double value = Value.Value;

            if (null == _labelValueConverter || !_conversionStateSource.Value)
            {
                return GetFormatedLabelValue(value);
            }

            if (!_labelValueConverter.TryConvert(value, out Double convertedValue, true))
            {
                return "---";
            }

            return GetFormatedLabelValue(convertedValue);
        }

        /// <summary>
        /// Uses the numeric format with the source's decimal digits and the current culture; for
        /// example, 1234.567 with 2 digits gives 1,234.57 under an English culture.
        /// </summary>
        private String GetFormatedLabelValue(Double value)
        {
            Int32 decimalDigits = Value.DecimalDigits;

            return value.ToString("N" + decimalDigits);
        }

        private void HandleValueChanged(Double value)
        {
            _labelTextValue = GetLabelText();
            _labelText.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The color is set before the notification, so listeners reading the label on that
        /// notification already get the matching color.
        /// </summary>
        private void HandleConversionSourceStateChanged(Boolean canBeConverted, Color labelColor)
        {
            _labelText.Color = canBeConverted ? labelColor : Color;
            _labelTextValue = GetLabelText();
            _labelText.NotifyValuePropertyChanged();
        }

        #endregion

        #region Private Fields

        private ILimitedValueConverter<Double> _labelValueConverter;
        private IReadOnlyValueProperty<Boolean> _conversionStateSource;

        private readonly DisposableComposite _disposables = new DisposableComposite();

        private readonly SimpleValueProperty<String> _labelText;
        private String _labelTextValue;

        #endregion
    }
}
