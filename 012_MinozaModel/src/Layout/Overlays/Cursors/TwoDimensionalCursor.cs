/*
 * Holds the state of a cursor placed on a pair of axes: its axes, color, usage, the axis type its
 * position comes from, and an optional numeric value. Selection and visibility are simple
 * in-memory properties. Label visibility and label text are built from pooled builders as an
 * observable value wrapped in a property, and each is registered in a composite for disposal. The
 * label text comes from a delegate that formats the current Value, and UpdateAxis can swap the
 * axes and value after construction. Integer-keyed segments live in an observable dictionary that
 * is disposed with the cursor.
 */
using System;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Tool;

namespace Minoza.Model.Layout.Overlays.Cursors
{
    internal sealed class TwoDimensionalCursor : ITwoDimensionalCursor
    {
        private readonly DisposableComposite _disposables;

        /// <summary>
        /// Selection starts off and visibility starts on.
        /// </summary>
        private readonly SimpleValueProperty<Boolean> _isSelected = PropertiesUtils.CreateSimpleValueProperty(false);
        private readonly SimpleValueProperty<Boolean> _isVisible = PropertiesUtils.CreateSimpleValueProperty(true);

        #region ITwoDimensionalCursor Implementation

        public IAxis XAxis { get; private set; }
        public IAxis YAxis { get; private set; }
        public Color Color { get; }
        public Boolean IsSelected { get => _isSelected.Value; set => _isSelected.Value = value; }

        public IValueProperty<Boolean> IsSelectedProperty => _isSelected;
        public IValueProperty<Boolean> IsVisible => _isVisible;

        public CursorUsage Usage { get; }
        public AxisType PositionSourceAxisType { get; private set; }

        public INumericProperty<Double> Value { get; private set; }

        public IValueProperty<String> LabelText { get; }
        public IValueProperty<Boolean> IsLabelVisible { get; }

        public Controls.InteractionCaptionType InteractionCaption => Controls.InteractionCaptionType.Undefined;

        /// <summary>
        /// The writable dictionary is exposed internally, while callers going through the interface
        /// see the same instance only read-only via Segments.
        /// </summary>
        public ObservableDictionary<Int32, TwoDimensionalSegment> SegmentsInternal { get; } = new
            ObservableDictionary<Int32, TwoDimensionalSegment>();

        IObservableReadOnlyDictionary<Int32, TwoDimensionalSegment> ITwoDimensionalCursor.Segments => SegmentsInternal;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Color and Value are assigned before the label properties are built, since the label text
        /// reads both. The value may be null, which yields an empty label.
        /// </summary>
        public TwoDimensionalCursor(IAxis xAxis, IAxis yAxis, Color color, CursorUsage usage, AxisType positionSourceAxisType, INumericProperty<Double> value = null)
        {
            XAxis = xAxis;
            YAxis = yAxis;
            Color = color;
            Usage = usage;
            PositionSourceAxisType = positionSourceAxisType;
            Value = value;

            _disposables = new DisposableComposite();

            IsLabelVisible = CreateIsLabelVisible();
            LabelText = CreateLabelText();
        }

        #endregion

        #region Public Service Methods

        /// <summary>
        /// Usage and Color stay fixed from construction; only the axes, the position source type
        /// and the value are replaced here, and the label text property itself is not rebuilt.
        /// </summary>
        public void UpdateAxis(IAxis xAxis, IAxis yAxis, AxisType positionSourceAxisType, INumericProperty<Double> value = null)
        {
            XAxis = xAxis;
            YAxis = yAxis;

            PositionSourceAxisType = positionSourceAxisType;
            Value = value;
        }

        /// <summary>
        /// Disposes the segment dictionary first, then every value and property registered during
        /// construction.
        /// </summary>
        public void Dispose()
        {
            SegmentsInternal.Dispose();
            _disposables.Dispose();
        }

        #endregion

        #region Private Service Methods

        private IValueProperty<Boolean> CreateIsLabelVisible()
        {
            Action<String> logMethod = DiagnosticSingleton.HandlePropertyLogging;

            // Label visibility starts false and is writable. The value object is registered for
            // disposal before the property that wraps it.
            ObservableValue<Boolean> source = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<Boolean>(logMethod, nameof(CreateIsLabelVisible)).
                                                                SetValue(false).
                                                                SetReadOnly(false).
                                                                BuildResult("IsLabelVisible_Value");
            _disposables.Add(source);

            ValueProperty<Boolean> output = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<Boolean>(logMethod, nameof(CreateIsLabelVisible)).
                                                                SetSourceValue(source).
                                                                BuildResult("IsLabelVisible_Property");
            _disposables.Add(output);

            return output;
        }

        private ValueProperty<String> CreateLabelText()
        {
            Action<String> logMethod = DiagnosticSingleton.HandlePropertyLogging;

            // The text source is given a delegate rather than a fixed string, so its content comes
            // from GetLabelText on the current Value.
            ObservableValue<String> source = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<String>(logMethod, nameof(CreateLabelText)).
                                                               SetValue(() => GetLabelText(), true).
                                                               BuildResult("LabelText_Value");
            _disposables.Add(source);

            // The wrapping property is read-only and carries the cursor's color.
            ValueProperty<String> output = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<String>(logMethod, nameof(CreateLabelText)).
                                                                SetSourceValue(source).
                                                                SetColor(Color).
                                                                SetReadOnly(true).
                                                                BuildResult("LabelText_Property");
            _disposables.Add(output);

            return output;
        }

        /// <summary>
        /// For example, a value of 2.5 with 3 decimal digits gives 2.500, and with no value the
        /// label is empty.
        /// </summary>
        private String GetLabelText()
        {
            if (null == Value)
            {
                return String.Empty;
            }

            Double value = Value.Value;

	        Int32 decimalDigits = Value.DecimalDigits;

            return value.ToString($"N{decimalDigits}");
        }

        #endregion
    }
}
