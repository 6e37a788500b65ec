/*
 * Builds the presentation properties for a group's data filtering settings over the business
 * context group, and exposes the group's filter choice directly. The constructor binds averaging
 * factor, pulse width, pulse width type, video filter and pulser frequency straight to their
 * business sources through shared builder pools. Rejection level goes through an extra bounded
 * value that converts between business units and the displayed scale using the current percentage
 * mode. A PulserFrequencyAvailability instance decides whether pulser frequency is read-only, and
 * its change event keeps that flag current. Dispose unhooks both event handlers and releases every
 * property, increment strategy and helper created here.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.Model.Diagnostic;
using Minoza.Model.Filter;
using Minoza.Model.Probe;
using Minoza.Model.Tool.Converter;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Wraps business layer group and exposes settings ui properties
    /// with validation.
    /// </summary>
    internal sealed class DataFilteringConfiguration : IInternalDataFilteringConfiguration
    {
        /// <summary>
        /// Set to null by Dispose, so Filters and the rejection level lambdas can only be used
        /// before disposal.
        /// </summary>
        private IPhasedArrayConventionalContextGroup _businessContextGroup;
        private PulserFrequencyAvailability _pulserFrequencyAvailability;
        /// <summary>
        /// True only while the bounded value's setter is writing the business rejection level, so
        /// OnBusinessRejectLevelChanged ignores the change event caused by that write.
        /// </summary>
        private bool _settingRejectLevel;
        /// <summary>
        /// Read by the percentage mode converter on every conversion. It is taken once from the
        /// constructor's getter and later changed only by SetPercentageMode.
        /// </summary>
        private double _percentageMode;
        private readonly NumericProperty<double> _pulseWidth;
        private readonly NumericProperty<double> _rejectionLevel;
        private readonly ValueProperty<bool> _isVideoFilterEnabled;
        private readonly ChoiceProperty<uint> _averagingFactors;
        private readonly NumericProperty<double> _pulserFrequency;
        /// <summary>
        /// Sits between the business rejection level and _rejectionLevel, converting in both
        /// directions with the current percentage mode.
        /// </summary>
        private readonly BoundedValue<double> _scaledRejecetionLevel;
        private readonly ChoiceProperty<PulseWidthType> _pulseWidthType;
        /// <summary>
        /// Increment strategies are created and owned here, so Dispose releases them along with the
        /// properties.
        /// </summary>
        private readonly PredefinedStrategy<double> _pulseWidthIncrements;
        private readonly PredefinedStrategy<double> _rejectLevelIncrements;

        /// <inheritdoc/>
        public IChoiceProperty<uint> AveragingFactors
        {
            get { return _averagingFactors; }
        }

        /// <inheritdoc/>
        public IChoiceValue<FilterInfo> Filters
        {
            get { return _businessContextGroup.Filter; }
        }

        /// <inheritdoc/>
        public IValueProperty<bool> IsVideoFilterEnabled
        {
            get { return _isVideoFilterEnabled; }
        }

        /// <inheritdoc/>
        public INumericProperty<double> PulserFrequency
        {
            get { return _pulserFrequency; }
        }

        /// <inheritdoc/>
        public INumericProperty<double> PulseWidth
        {
            get { return _pulseWidth; }
        }

        /// <inheritdoc/>
        public INumericProperty<double> RejectionLevel
        {
            get { return _rejectionLevel; }
        }

        /// <inheritdoc/>
        public IChoiceProperty<PulseWidthType> PulseWidthType
        {
            get { return _pulseWidthType; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilteringConfiguration"/> class.
        /// </summary>
        /// <param name="businessContextGroup"> The ultrasound context group. </param>
        /// <param name="probe"> The selected probe. </param>
        /// <param name="percentageModeGetter"> The getter for the percentage mode value. </param>
        public DataFilteringConfiguration(IPhasedArrayConventionalContextGroup businessContextGroup,
                                               IInternalProbe probe,
                                               Func<double> percentageModeGetter)
        {
            if (probe == null)
            {
                throw new ArgumentNullException("probe");
            }

            _businessContextGroup = businessContextGroup;
            // Must be assigned before InitializeRejectLevel runs, because the converter built
            // there reads this field. The getter is not kept, so later mode changes arrive only
            // through SetPercentageMode.
            _percentageMode = percentageModeGetter.Invoke();

            PropertyBuilderPool presenterValuePropertyBuilderPool = PropertyBuilderPool.Instance;

            Action<string> logHandler = DiagnosticSingleton.HandlePropertyLogging;

            // Created here, but its event is subscribed only after _pulserFrequency exists,
            // because the handler writes _pulserFrequency.IsReadOnly.
            _pulserFrequencyAvailability = new PulserFrequencyAvailability(businessContextGroup.GroupTechnology, probe);

            ChoicePropertyBuilder<uint> averagingFactorsBuilder = presenterValuePropertyBuilderPool.GetChoicePropertyBuilderInstance<uint>(logHandler, ".ctor");

            _averagingFactors = averagingFactorsBuilder.SetSourceValue(_businessContextGroup.AveragingFactor)
                                                       .BuildResult("AveragingFactors_Property");
            _averagingFactors.UpdateDebugInformation(GetType().FullName, ".ctor");

            // This one builder instance builds pulse width first and, after Reset, pulser
            // frequency. Its NotificationLock is also shared with the pulse width increment
            // strategy.
            var presenterNumericPropertyBuilderPool = presenterValuePropertyBuilderPool.GetNumericPropertyBuilderInstance<double>(logHandler, ".ctor");

            _pulseWidthIncrements = new PredefinedStrategy<double>(new[] { 2.5 }, presenterNumericPropertyBuilderPool.NotificationLock);

            _pulseWidth = presenterNumericPropertyBuilderPool
                .SetSourceValue(_businessContextGroup.PulseWidth)
                .SetIncrementPreDefined(_pulseWidthIncrements)
                .SetDecimalDigits(1)
                .SetUnit(UnitType.None)
                .BuildResult("PulseWidth_Property");
            _pulseWidth.UpdateDebugInformation(GetType().FullName, ".ctor");
            // Selects the only step offered by _pulseWidthIncrements.
            _pulseWidth.IncrementsChoice.Value = 2.5;

            _pulseWidthType = presenterValuePropertyBuilderPool.GetChoicePropertyBuilderInstance<PulseWidthType>(logHandler, ".ctor")
                                                               .SetSourceValue(_businessContextGroup.PulseWidthType)
                                                               .BuildResult("PulseWidthType_Property");

            // Out parameters let the helper assign these readonly fields, which C# allows only
            // because the call is made from the constructor.
            InitializeRejectLevel(out _rejectionLevel, out _scaledRejecetionLevel, out _rejectLevelIncrements);
            var observableValueBuilderPool = presenterValuePropertyBuilderPool.GetValuePropertyBuilderInstance<bool>(logHandler, ".ctor");
            _isVideoFilterEnabled = observableValueBuilderPool
                .SetSourceValue(_businessContextGroup.IsVideoFilterEnabled)
                .BuildResult("IsVideoFilterEnabled_Property");
            _isVideoFilterEnabled.UpdateDebugInformation(GetType().FullName, ".ctor");

            // Reset is called before this builder is reused, after building pulse width.
            _pulserFrequency = presenterNumericPropertyBuilderPool.Reset()
                                                                  .SetSourceValue(_businessContextGroup.PulserFrequency)
                                                                  .SetIncrementPreDefined(new double[] { 1 })
                                                                  .SetUnit(UnitType.Megahertz)
                                                                  .SetDecimalDigits(2)
                                                                  .BuildResult("PulserFrequency");
            _pulserFrequency.UpdateDebugInformation(GetType().FullName, ".ctor");
            // Selects the single predefined step of 1 given above.
            _pulserFrequency.IncrementsChoice.Value = 1;

            // Subscribed last, once every property the handler touches has been built.
            _pulserFrequencyAvailability.IsPulserFrequencyAvailable.ValueChanged += IsPulserFrequencyAvailableOnValueChanged;
            // Applies the initial availability now, because the event only reports later changes.
            UpdatePulserFrequencyAvailability();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Guards against a helper that is null, for example after a previous Dispose.
            if (_pulserFrequencyAvailability?.IsPulserFrequencyAvailable != null)
            {
                _pulserFrequencyAvailability.IsPulserFrequencyAvailable.ValueChanged -= IsPulserFrequencyAvailableOnValueChanged;
            }
            _pulserFrequencyAvailability?.Dispose();

            _averagingFactors.Dispose();
            _pulseWidth.Dispose();
            _pulseWidthType.Dispose();
            _rejectionLevel.Dispose();
            _scaledRejecetionLevel.Dispose();
            _isVideoFilterEnabled.Dispose();
            _pulserFrequency.Dispose();
            _pulseWidthIncrements.Dispose();
            _rejectLevelIncrements.Dispose();
            // Removes the handler added in InitializeRejectLevel. The business group is still
            // referenced at this point and is cleared on the next line.
            _businessContextGroup.RejectionLevel.ValueChanged -= OnBusinessRejectLevelChanged;
            _businessContextGroup = null;
            _pulserFrequencyAvailability = null;
        }

        /// <inheritdoc/>
        public void UpdateSelectedProbe(IInternalProbe configuredProbe)
        {
            // The availability helper recomputes its value, and its change event then updates the
            // pulser frequency read-only flag.
            _pulserFrequencyAvailability.UpdateSelectedProbe(configuredProbe);
        }

        /// <inheritdoc/>
        public void SetPercentageMode(double percentageMode, bool forceUpdate)
        {
            // Captures the displayed value, which is still converted with the old percentage mode.
            var valueBeforeUpdate = RejectionLevel.Value;

            _percentageMode = percentageMode;

            if (forceUpdate)
            {
                // Writing the old displayed number back converts it with the new mode and stores
                // the result in the business layer. The display stays the same and the business
                // value changes.
                _scaledRejecetionLevel.Value = valueBeforeUpdate;
            }
            else
            {
                // Only re-notifies. The display re-reads the unchanged business value through the
                // new mode, so the shown number changes instead.
                _scaledRejecetionLevel.NotifyValuePropertyChanged();
            }

            return;
        }

        /// <summary>
        /// Builds the rejection level chain: the business value feeds a percentage mode bounded
        /// value, which feeds a numeric property with predefined increments.
        /// </summary>
        private void InitializeRejectLevel(out NumericProperty<double> rejectLevel, out BoundedValue<double> rejectLevelScaledWithPercentageMode, out PredefinedStrategy<double> rejectLevelIncrements)
        {
            Action<string> logHandler = DiagnosticSingleton.HandlePropertyLogging;
            NumericPropertyBuilder<double> numericPropertyBuilderPool = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(logHandler, nameof(InitializeRejectLevel));

            // The lambda reads _percentageMode at each conversion, so SetPercentageMode takes
            // effect without rebuilding anything.
            var percentageModeConverter = new PercentageModeUnitConverter(() => _percentageMode);

            var businessFldRejectLevel = _businessContextGroup.RejectionLevel;

            // The getter converts the business value for display. The setter converts back and
            // stores the result in the business layer.
            rejectLevelScaledWithPercentageMode = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeRejectLevel))
                                                               .SetValue(() => percentageModeConverter.Convert(businessFldRejectLevel.Value),
                                                                         value =>
                                                                             {
                                                                                 // The flag brackets the write so that the business
                                                                                 // ValueChanged event raised by it is not echoed back
                                                                                 // as a second notification.
                                                                                 _settingRejectLevel = true;
                                                                                 businessFldRejectLevel.Value = percentageModeConverter.ConvertBack(value);
                                                                                 _settingRejectLevel = false;
                                                                             })
                                                               .SetFullBoundary(businessFldRejectLevel.Minimum, 100)
                                                               .SetDelegatedResolution(() => businessFldRejectLevel.Resolution,
                                                                                       resolution => { throw new NotSupportedException("Cannot change resolution from this wrapper."); })
                                                               .SetUnitType(businessFldRejectLevel.Unit)
                                                               .SetReadOnly(() => businessFldRejectLevel.IsReadOnly)
                                                               .BuildResult("RejectionLevel_value");

            // Changes made elsewhere to the business rejection level refresh the display through
            // OnBusinessRejectLevelChanged. Dispose removes this handler.
            businessFldRejectLevel.ValueChanged += OnBusinessRejectLevelChanged;

            rejectLevelIncrements = new PredefinedStrategy<double>(new[] { 1d, 3d, 10d, 100d }, numericPropertyBuilderPool.NotificationLock);
            rejectLevel = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeRejectLevel))
                                             .SetSourceValue(rejectLevelScaledWithPercentageMode)
                                             .SetIncrementPreDefined(rejectLevelIncrements)
                                             .SetDecimalDigits(0)
                                             .SetUnit(UnitType.None)
                                             .BuildResult("RejectionLevel_Property");
            rejectLevel.UpdateDebugInformation(GetType().FullName, nameof(InitializeRejectLevel));
            rejectLevel.IncrementsChoice.Value = 1;
        }

        private void IsPulserFrequencyAvailableOnValueChanged(object sender, EventArgs eventArgs)
        {
            UpdatePulserFrequencyAvailability();
        }

        private void UpdatePulserFrequencyAvailability()
        {
            // Pulser frequency is editable exactly when the availability value is true.
            _pulserFrequency.IsReadOnly = !_pulserFrequencyAvailability.IsPulserFrequencyAvailable.Value;
        }

        private void OnBusinessRejectLevelChanged(object sender, EventArgs e)
        {
            // Skips the event caused by this class's own write in the bounded value setter.
            if (_settingRejectLevel)
            {
                return;
            }
            _scaledRejecetionLevel.NotifyValuePropertyChanged();
        }
    }
}
