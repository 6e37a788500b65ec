/*
 * Mirrors a reference axis and zoom for drawing a ruler. Start, range and end are read-only
 * decorators over the axis's own properties. The visible part of the axis is expressed as a zoomed
 * start and end ratio between 0 and 1. These ratios are worked out from the zoom's zoom factor and
 * pan factor. ZoomFactor reads and writes the zoom directly, and PanFactor is the zoom's own
 * property. The zoom's ZoomFactorChanged event and a trigger on its pan factor both recompute the
 * ratios, and only the zoom event also notifies ZoomFactor. Show-ticks and the two colors are
 * values held inside the ruler. Dispose removes both subscriptions.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using JetBrains.Annotations;
using Minoza.Model.Display.Colors;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;

namespace Minoza.Model.Layout.Axes
{
    /// <summary>Manages a ruler that extends the axis. Usually as a child</summary>
    /// <remarks>This class is thread-aware (but not thread-safe), and must be accessed on the same thread that created it</remarks>
    internal sealed class Ruler : IRuler
    {
        /// <summary>
        /// Bounds of the zoomed ratios: used both to clip new values and as the ratio properties'
        /// minimum and maximum.
        /// </summary>
        private const float MinimumZoomedRatio = 0; //PRQA S 3218 # For readability.
        private const float MaximumZoomedRatio = 1; //PRQA S 3218 # For readability.

        /// <summary>
        /// Source of the zoom factor, pan factor and zoomability; its event is subscribed in the
        /// constructor and removed in Dispose.
        /// </summary>
        private readonly IAxisZoom _referenceZoom;

        /// <summary>
        /// Wrap the reference axis's properties, forced read-only, so the ruler can show them but
        /// not change the axis through them.
        /// </summary>
        private readonly NumericPropertyDecorator<double> _start;
        private readonly NumericPropertyDecorator<double> _range;
        private readonly NumericPropertyDecorator<double> _end;
        /// <summary>
        /// Expose the backing values below; setting them goes through clipping.
        /// </summary>
        private readonly SimpleNumericProperty<double> _zoomedStartRatioProperty;
        private readonly SimpleNumericProperty<double> _zoomedEndRatioProperty;
        /// <summary>
        /// Hold their values in variables captured by each property's lambdas, not in fields of the
        /// ruler.
        /// </summary>
        private readonly SimpleValueProperty<bool> _showTicks;
        private readonly SimpleValueProperty<Color> _color;
        private readonly SimpleValueProperty<Color> _textColor;

        /// <summary>
        /// Holds the pan factor trigger so Dispose can stop it.
        /// </summary>
        private readonly PropertyChangedActionTriggerCollection _referenceZoomObservers = new PropertyChangedActionTriggerCollection();
        /// <summary>
        /// Has no value of its own: reads and writes go straight to the reference zoom.
        /// </summary>
        private readonly SimpleNumericProperty<double> _zoomFactorProperty;
        /// <summary>
        /// Backing values for the ratio properties, always kept within 0 to 1 by the SetZoomed
        /// methods.
        /// </summary>
        private double _zoomedStartRatioValue;
        private double _zoomedEndRatioValue;

        public INumericProperty<double> Start
        {
            get { return _start; }
        }

        public INumericProperty<double> Range
        {
            get { return _range; }
        }

        public INumericProperty<double> End
        {
            get { return _end; }
        }

        public INumericProperty<double> ZoomedStartRatio
        {
            get { return _zoomedStartRatioProperty; }
        }

        public INumericProperty<double> ZoomedEndRatio
        {
            get { return _zoomedEndRatioProperty; }
        }

        public INumericProperty<double> ZoomFactor
        {
            get { return _zoomFactorProperty; }
        }

        /// <summary>
        /// The reference zoom's own property, not a copy, so setting it pans the reference zoom.
        /// </summary>
        public INumericProperty<double> PanFactor { get; }

        public IValueProperty<bool> ShowTicks
        {
            get { return _showTicks; }
        }

        public IValueProperty<Color> Color
        {
            get { return _color; }
        }

        public IValueProperty<Color> TextColor
        {
            get { return _textColor; }
        }

        public Ruler(IAxis referenceAxis, IAxisZoom referenceZoom)
        {
            if (referenceAxis is null)
            {
                // Both references are needed: the axis feeds the decorators and the zoom feeds
                // every ratio.
                throw new ArgumentNullException(nameof(referenceAxis));
            }
            if (referenceZoom is null)
            {
                throw new ArgumentNullException(nameof(referenceZoom));
            }

            _referenceZoom = referenceZoom;

            _zoomFactorProperty = CreateZoomFactorProperty();
            PanFactor = _referenceZoom.PanFactor;

            _start = new NumericPropertyDecorator<double>(referenceAxis.Start);
            // Read-only is forced on the ruler's views whatever the axis property reports.
            _start.OverrideReadOnly(true);
            _range = new NumericPropertyDecorator<double>(referenceAxis.Range);
            _range.OverrideReadOnly(true);
            _end = new NumericPropertyDecorator<double>(referenceAxis.End);
            _end.OverrideReadOnly(true);
            // Initial ratios are worked out first, because the create methods use them to seed the
            // backing fields.
            CalculateZoomedRatios(_referenceZoom, out double zoomedStartRatio, out double zoomedEndRatio);
            _zoomedStartRatioProperty = CreateZoomStartRatioProperty(zoomedStartRatio);
            _zoomedEndRatioProperty = CreateZoomEndRatioProperty(zoomedEndRatio);
            _showTicks = CreateShowTicks();
            _color = CreateColor();
            _textColor = CreateTextColor();

            // Subscribed only after every property exists, because the handlers notify the ratio
            // and zoom factor properties.
            _referenceZoom.ZoomFactorChanged += HandleReferenceZoomPanChange;
            _referenceZoomObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(referenceZoom.PanFactor, HandleReferenceZoomPanChange));
        }

        public void Dispose()
        {
            // Undoes the two subscriptions made in the constructor before disposing the
            // decorators.
            _referenceZoom.ZoomFactorChanged -= HandleReferenceZoomPanChange;
            _referenceZoomObservers.ClearAndStopAllListening();
            _start.Dispose();
            _range.Dispose();
            _end.Dispose();
        }

        private SimpleNumericProperty<double> CreateZoomFactorProperty()
        {
            // Read-only whenever the reference zoom is not zoomable; limited from 1 to 10000.
            return new SimpleNumericProperty<double>(
                () => _referenceZoom.ZoomFactor,
                (double value) => _referenceZoom.ZoomFactor = value,
                () => 1,
                () => 10000, //PRQA S 4400 # limit of the zoom factor property
                () => !_referenceZoom.IsZoomable,
                UnitType.None,
                0,
                10,
                new[] { 1d, 10 } //PRQA S 4769 # 1 and 10 represent 1x and 10x zoom respectively.
            );
        }

        private SimpleNumericProperty<double> CreateZoomStartRatioProperty(double initialValue)
        {
            // Seeds the backing field directly, with no clipping or notification, before the
            // property exists.
            _zoomedStartRatioValue = initialValue;
            Func<double> getValue = () => _zoomedStartRatioValue;
            // The property's setter uses the overload that clips but raises no change
            // notification.
            Action<double> setValue = SetZoomedStartRatio;
            Func<double> getMinimumValue = () => MinimumZoomedRatio;
            Func<double> getMaximumValue = () => MaximumZoomedRatio;
            Func<bool> usesDefaultUnitParameters = () => true;

            return new SimpleNumericProperty<double>(
                getValue,
                setValue,
                getMinimumValue,
                getMaximumValue,
                usesDefaultUnitParameters,
                DefaultUnitParameters.GetStandardParametersForUnusedCase()
            );
        }

        private SimpleNumericProperty<double> CreateZoomEndRatioProperty(double initialValue)
        {
            _zoomedEndRatioValue = initialValue;
            Func<double> getValue = () => _zoomedEndRatioValue;
            Action<double> setValue = SetZoomedEndRatio;
            Func<double> getMinimumValue = () => MinimumZoomedRatio;
            Func<double> getMaximumValue = () => MaximumZoomedRatio;
            Func<bool> usesDefaultUnitParameters = () => true;

            return new SimpleNumericProperty<double>(
                getValue,
                setValue,
                getMinimumValue,
                getMaximumValue,
                usesDefaultUnitParameters,
                DefaultUnitParameters.GetStandardParametersForUnusedCase()
            );
        }

        private static SimpleValueProperty<bool> CreateShowTicks()
        {
            // Ticks are shown by default; each call creates its own captured variable, so rulers
            // don't share the setting.
            bool showTicks = true;
            Func<bool> getValue = () => showTicks;
            Action<bool> setValue = (bool value) => showTicks = value;
            Func<bool> isReadOnly = () => false;

            return new SimpleValueProperty<bool>(getValue, setValue, isReadOnly, default(UnitType));
        }

        private static SimpleValueProperty<Color> CreateColor()
        {
            // Starts at the half-path ruler color and can be changed freely afterwards.
            Color value = UltrasoundColors.UltrasoundHalfPathRulerColor;
            Func<Color> getValue = () => value;
            Action<Color> setValue = (Color inputValue) => value = inputValue;
            Func<bool> isReadOnly = () => false;

            return new SimpleValueProperty<Color>(getValue, setValue, isReadOnly, default(UnitType));
        }

        private static SimpleValueProperty<Color> CreateTextColor()
        {
            // Starts with the text color meant for a light ruler color.
            Color value = UltrasoundColors.TextColorForLightRulerColor;
            Func<Color> getValue = () => value;
            Action<Color> setValue = (Color inputValue) => value = inputValue;
            Func<bool> isReadOnly = () => false;

            return new SimpleValueProperty<Color>(getValue, setValue, isReadOnly, default(UnitType));
        }

        private void SetZoomedStartRatio(double startRatio)
        {
            SetZoomedStartRatio(startRatio, false);
        }

        private void SetZoomedEndRatio(double endRatio)
        {
            SetZoomedEndRatio(endRatio, false);
        }

        private void SetZoomedStartRatio(double startRatio, bool raisePropertyChanged)
        {
            // Clipping first: a request of 1.2 is stored as 1 and -0.1 as 0.
            double newStartRatio = Clipping.Clip(startRatio, MinimumZoomedRatio, MaximumZoomedRatio);
            // A value roughly equal to the current one is dropped, so no notification goes out for
            // it.
            if (Comparison.AreApproximatelyEqual(_zoomedStartRatioValue, newStartRatio))
            {
                return;
            }

            _zoomedStartRatioValue = newStartRatio;
            // Only zoom or pan updates ask for a notification.
            if (raisePropertyChanged)
            {
                _zoomedStartRatioProperty.NotifyValuePropertyChanged();
            }
        }

        private void SetZoomedEndRatio(double endRatio, bool raisePropertyChanged)
        {
            double newZoomedEndRatio = Clipping.Clip(endRatio, MinimumZoomedRatio, MaximumZoomedRatio);
            if (Comparison.AreApproximatelyEqual(_zoomedEndRatioValue, newZoomedEndRatio))
            {
                return;
            }

            _zoomedEndRatioValue = newZoomedEndRatio;
            if (raisePropertyChanged)
            {
                _zoomedEndRatioProperty.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Handles ZoomFactorChanged: the zoom factor lives in the reference zoom, so ZoomFactor
        /// has to be told it changed along with the ratios.
        /// </summary>
        private void HandleReferenceZoomPanChange()
        {
            UpdateZoomedRatios();
            _zoomFactorProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Handles pan factor changes; PanFactor is the reference property itself, so only the
        /// ratios need an update.
        /// </summary>
        private void HandleReferenceZoomPanChange(double unused) //PRQA S 3206 # provided by the event.
        {
            UpdateZoomedRatios();
        }

        private void UpdateZoomedRatios()
        {
            CalculateZoomedRatios(_referenceZoom, out double newZoomedStartRatio, out double newZoomedEndRatio);
            SetZoomedRatios(newZoomedStartRatio, newZoomedEndRatio);
        }

        private static void CalculateZoomedRatios(IAxisZoom axisZoom, out double startRatio, out double endRatio)
        {
            double scaleFactor = axisZoom.ZoomFactor;
            double panFactor = axisZoom.PanFactor.Value;

            // The visible window is 1/zoom of the axis wide, and the pan factor slides it across
            // the remaining part.
            double scaleRatio = 1.0d / scaleFactor;
            double unscaledZoomedValue = 1.0d - scaleRatio;

            // Example: zoom 4, pan 0.5 gives width 0.25, free space 0.75, start 0.375, end 0.625.
            // At zoom 1 the window is 0 to 1 for any pan. At zoom 4, pan 1 gives 0.75 to 1.
            startRatio = unscaledZoomedValue * panFactor;
            endRatio = startRatio + scaleRatio;
        }

        private void SetZoomedRatios(double zoomedStartRatio, double zoomedEndRatio)
        {
            // Start is set and announced before end, so a listener on the start ratio still reads
            // the old end ratio.
            SetZoomedStartRatio(zoomedStartRatio, true);
            SetZoomedEndRatio(zoomedEndRatio, true);
        }
    }
}
