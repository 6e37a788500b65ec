/*
 * Exposes the scan and index extents of an inspection data area as unit-aware numeric properties
 * for presentation. Each property wraps a bounded value from the business IDataArea and carries
 * millimetre and inch increment sets, chosen by the shared system distance unit. Scan and index
 * ranges are computed as end minus start and re-notified when either end changes. They are
 * published through decorators, so callers keep one stable object while the range property behind
 * it is rebuilt. SetBusinessDataArea detaches, swaps and reattaches the business source, and index
 * start increments follow the referenced-to-zero flag and the business index start resolution.
 */
#region Minoza

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;

#endregion // Minoza

namespace Minoza.Model.Inspection
{
    internal class Patch : IInternalPatch
    {
        private readonly NumericProperty<double> _scanStart;
        private readonly NumericProperty<double> _scanEnd;
        private readonly NumericProperty<double> _scanResolution;

        private readonly NumericProperty<double> _indexStart;
        private readonly NumericProperty<double> _indexEnd;
        private readonly NumericProperty<double> _indexResolution;
        private readonly NumericProperty<double> _indexStep;

        /// <summary>
        /// When true, index start steps are derived from the business index start resolution
        /// instead of the fixed distance increments.
        /// </summary>
        private readonly ValueProperty<bool> _isIndexStartReferencedToZero;

        /// <summary>
        /// Real range properties, recreated by AttachRangeProperties on every attach; the public
        /// getters hand out the decorators instead.
        /// </summary>
        private NumericProperty<double> _scanRange;
        private NumericProperty<double> _indexRange;

        #region Properties

        public INumericProperty<double> ScanStart
        {
            get { return _scanStart; }
        }

        public INumericProperty<double> ScanRange
        {
            get { return _scanRangeDecorator; }
        }

        public INumericProperty<double> ScanEnd
        {
            get { return _scanEnd; }
        }

        public INumericProperty<double> ScanResolution
        {
            get { return _scanResolution; }
        }

        public INumericProperty<double> IndexStart
        {
            get { return _indexStart; }
        }

        public INumericProperty<double> IndexRange
        {
            get { return _indexRangeDecorator; }
        }

        public INumericProperty<double> IndexEnd
        {
            get { return _indexEnd; }
        }

        public INumericProperty<double> IndexResolution
        {
            get { return _indexResolution; }
        }

        public INumericProperty<double> IndexStep
        {
            get { return _indexStep; }
        }

        public IValueProperty<bool> IsIndexStartReferencedToZero
        {
            get { return _isIndexStartReferencedToZero; }
        }

        public IReadOnlyAxis ScanAxis
        {
            get { return BusinessDataArea.ScanAxis; }
        }

        public IReadOnlyAxis IndexAxis
        {
            get { return BusinessDataArea.IndexAxis; }
        }

        /// <summary>
        /// Replaced by SetBusinessDataArea; ScanAxis, IndexAxis and both cell counts read through
        /// it, so they always reflect the current area.
        /// </summary>
        public IDataArea BusinessDataArea { get; private set; }

        public int ScanCellQuantity
        {
            get { return BusinessDataArea.ScanAxis.Count; }
        }

        public int IndexCellQuantity
        {
            get { return BusinessDataArea.IndexAxis.Count; }
        }

        public double IndexIncrement
        {
            get { return _indexEnd.IncrementsChoice.Value; }
            set
            {
                // Rounds up, not to nearest, at three decimals: 0.12341 gives Math.Ceiling(123.41)
                // / 1000 = 0.124.
                var normalizedValue = Math.Ceiling(value * 1000) / 1000;

                double[] dist = {normalizedValue};

                // The increment list becomes this single value and is replaced before the choice
                // is set, so the chosen value is already in the list.
                _indexEnd.Increments = dist;
                _indexEnd.IncrementsChoice.Value = normalizedValue;
            }
        }

        #endregion // Properties

        /// <summary>
        /// Fixed step sets for positions and resolutions; each set is paired with a default
        /// increment and a decimal-digit count from the constants below.
        /// </summary>
        private static readonly double[] DistanceIncrementsMm = {0.1, 1, 10, 100};
        private static readonly double[] DistanceIncrementsInch = DefaultIncrements.InchesIncrements.ToArray();

        private static readonly double[] ResolutionIncrementsMm = {0.01, 0.1, 1};
        private static readonly double[] ResolutionIncrementsInch = {0.001, 0.01, 0.05, 0.125, 0.5, 1, 5};

        private const double DefaultIncrementMm = 1;
        private const double DefaultDistanceIncrementInch = 0.5;
        private const double DefaultResolutionIncrementInch = 0.05;
        private const int DecimalDigitsInch = 3;
        private const int DecimalDigitsDistanceMm = 1;
        private const int DecimalDigitsResolutionMm = 2;

        private readonly PropertyChangedActionTriggerCollection _actionTriggers = new PropertyChangedActionTriggerCollection();

        /// <summary>
        /// Decorators start with no source; AttachRangeProperties gives them one in the constructor
        /// and after each rebind, and DetachFromBusiness clears it.
        /// </summary>
        private NumericPropertyDecorator<double> _scanRangeDecorator = new NumericPropertyDecorator<double>(null);
        private NumericPropertyDecorator<double> _indexRangeDecorator = new NumericPropertyDecorator<double>(null);

        internal Patch(IDataArea dataArea)
        {
            BusinessDataArea = dataArea;

            // Passed to the builders so property activity is logged through the diagnostic
            // singleton.
            Action<string> logAction = DiagnosticSingleton.HandlePropertyLogging;

            var doubleNumericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(logAction, ".ctor");
            // Every numeric property follows this shared unit choice and switches between its
            // millimetre and inch parameters.
            IObservableValue<UnitType> systemUnitChoice = Units.Instance.DistanceUnitType.ChoiceValue;

            _scanStart = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.ScanStart, systemUnitChoice, DistanceIncrementsMm, DefaultIncrementMm, DecimalDigitsDistanceMm, DistanceIncrementsInch, DefaultDistanceIncrementInch, DecimalDigitsInch, "ScanStart");
            _scanStart.UpdateDebugInformation(GetType().FullName, ".ctor");

            _scanEnd = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.ScanEnd, systemUnitChoice, DistanceIncrementsMm, DefaultIncrementMm, DecimalDigitsDistanceMm, DistanceIncrementsInch, DefaultDistanceIncrementInch, DecimalDigitsInch, "ScanEnd");
            _scanEnd.UpdateDebugInformation(GetType().FullName, ".ctor");

            _scanResolution = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.ScanResolution, systemUnitChoice, ResolutionIncrementsMm, DefaultIncrementMm, DecimalDigitsResolutionMm, ResolutionIncrementsInch, DefaultResolutionIncrementInch, DecimalDigitsInch, "ScanResolution");
            _scanResolution.UpdateDebugInformation(GetType().FullName, ".ctor");

            _indexStart = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.IndexStart, systemUnitChoice, DistanceIncrementsMm, DefaultIncrementMm, DecimalDigitsDistanceMm, DistanceIncrementsInch, DefaultDistanceIncrementInch, DecimalDigitsInch, "IndexStart");
            _indexStart.UpdateDebugInformation(GetType().FullName, ".ctor");

            _indexEnd = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.IndexEnd, systemUnitChoice, DistanceIncrementsMm, DefaultIncrementMm, DecimalDigitsDistanceMm, DistanceIncrementsInch, DefaultDistanceIncrementInch, DecimalDigitsInch, "IndexEnd");
            _indexEnd.UpdateDebugInformation(GetType().FullName, ".ctor");

            // Index resolution starts read-only; UpdateIndexResolutionReadOnly changes this later.
            _indexResolution = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.IndexResolution, systemUnitChoice, ResolutionIncrementsMm, DefaultIncrementMm, DecimalDigitsResolutionMm, ResolutionIncrementsInch, DefaultResolutionIncrementInch, DecimalDigitsInch, "IndexResolution", true);
            _indexResolution.UpdateDebugInformation(GetType().FullName, ".ctor");

            // IndexStep wraps the same business IndexResolution bounded value as _indexResolution,
            // but unlike it is left editable.
            _indexStep = CreateNumericProperty(doubleNumericPropertyBuilder, BusinessDataArea.IndexResolution, systemUnitChoice, ResolutionIncrementsMm, DefaultIncrementMm, DecimalDigitsResolutionMm, ResolutionIncrementsInch, DefaultResolutionIncrementInch, DecimalDigitsInch, "IndexStep", true);
            _indexStep.UpdateDebugInformation(GetType().FullName, ".ctor");

            _indexStep.IsReadOnly = false;

            _isIndexStartReferencedToZero = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(null, ".ctor").SetSourceValue(BusinessDataArea.IsIndexStartReferencedToZero)
                .BuildResult(nameof(IsIndexStartReferencedToZero) + "_Property");

            // Must run after the start and end properties exist, because each range value reads
            // their bounded values and unit.
            AttachRangeProperties();

            // A change to either the flag or the business index start resolution recomputes the
            // index start increments; Dispose(bool) removes both subscriptions.
            _isIndexStartReferencedToZero.PropertyChanged += OnIndexStartReferencedToZeroPropertyChanged;
            BusinessDataArea.IndexStart.PropertyChanged += OnBusinessIndexStartPropertyChanged;
        }

        private void OnBusinessIndexStartPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a resolution change affects the derived increments; value changes of index
            // start are ignored.
            if (e.PropertyName != nameof(IBoundedValue<double>.Resolution))
                return;

            UpdateIndexStartIncrements();
        }

        private void OnIndexStartReferencedToZeroPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ValueProperty<bool>.Value))
                return;

            UpdateIndexStartIncrements();
        }

        private void UpdateIndexStartIncrements()
        {
            if (_isIndexStartReferencedToZero.Value)
            {
                SetIndexStartReferencedToZeroIncrements();
                return;
            }

            SetDefaultIndexStartIncrements();
        }

    
        #region Implement IPatch

        /// <summary>
        /// Builds two-step increment lists from the business index start resolution. If rounding
        /// gives 0.05 mm, the millimetre list is {0.05, 0.5} with 0.05 as the default. The inch
        /// list does the same with the converted resolution rounded at 0.001.
        /// </summary>
        public void SetIndexStartReferencedToZeroIncrements()
        {
            var indexStartResolution = BusinessDataArea.IndexStart.Resolution;
            var mmToInchConverter = new UnitConverter<double>(UnitType.Inch, UnitType.Millimeter);

            var roundedResolutionValueMm = Rounding.RoundToResolutionLikeMXU42(indexStartResolution, 0.01);
            var roundedIndexStartResolutionValueInch = Rounding.RoundToResolutionLikeMXU42(mmToInchConverter.Convert(indexStartResolution), 0.001);

            double[] distanceIncrementsMm = { roundedResolutionValueMm, 10 * roundedResolutionValueMm };
            double[] distanceIncrementsInch = { roundedIndexStartResolutionValueInch, 10 * roundedIndexStartResolutionValueInch };

            _indexStart.UpdateUnitParameters(UnitType.Millimeter, distanceIncrementsMm, distanceIncrementsMm[0], DecimalDigitsDistanceMm);
            _indexStart.UpdateUnitParameters(UnitType.Inch, distanceIncrementsInch, distanceIncrementsInch[0], DecimalDigitsInch);
        }

        /// <summary>
        /// Restores the fixed increment lists and defaults used at construction.
        /// </summary>
        public void SetDefaultIndexStartIncrements()
        {
            _indexStart.UpdateUnitParameters(UnitType.Millimeter, DistanceIncrementsMm, DefaultIncrementMm, DecimalDigitsDistanceMm);
            _indexStart.UpdateUnitParameters(UnitType.Inch, DistanceIncrementsInch, DefaultDistanceIncrementInch, DecimalDigitsInch);
        }

        /// <summary>
        /// Puts index end back on the millimetre list and default, replacing a single-value list
        /// set through IndexIncrement.
        /// </summary>
        public void SetDefaultIndexEndIncrements()
        {
            _indexEnd.Increments = DistanceIncrementsMm;
            _indexEnd.IncrementsChoice.Value = DefaultIncrementMm;
        }

        #region IDisposable members

        /// <summary>
        /// Events and action triggers are unhooked first, so later change notifications cannot
        /// reach the properties disposed below.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            _isIndexStartReferencedToZero.PropertyChanged -= OnIndexStartReferencedToZeroPropertyChanged;
            BusinessDataArea.IndexStart.PropertyChanged -= OnBusinessIndexStartPropertyChanged;

            // Stops the range triggers before the start and end properties they watch are
            // disposed.
            _actionTriggers.ClearAndStopAllListening();

            _scanStart.Dispose();
            _scanEnd.Dispose();
            _scanResolution.Dispose();

            //NOTE: ScanRange is an PropertyDecorator instance which acts as an Ownership container for ScanRange property.
            //Only way to dispose NumericProperty belongs to the Decorated ScanRange is to dispose the Real ScanRange instance.
            _scanRange.Dispose();
            _scanRangeDecorator.Dispose();

            _indexStart.Dispose();
            _indexEnd.Dispose();
            _indexResolution.Dispose();
            _indexStep.Dispose();

            //NOTE: IndexRange is an PropertyDecorator instance which acts as an Ownership container for IndexRange property.
            //Only way to dispose NumericProperty belongs to the Decorated IndexRange is to dispose the Real IndexRange instance.
            _indexRange.Dispose();
            _indexRangeDecorator.Dispose();
            _isIndexStartReferencedToZero.Dispose();
        }

        #endregion

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The detach must come before the swap so triggers and decorators let go of the old area;
        /// attach then binds the new area and rebuilds the ranges.
        /// </summary>
        internal void SetBusinessDataArea(IDataArea dataArea)
        {
            DetachFromBusiness();
            BusinessDataArea = dataArea;
            AttachToBusiness();
        }

        /// <summary>
        /// Points each wrapped property at the current area's bounded values. AttachRangeProperties
        /// runs last because the new range values read these bindings.
        /// </summary>
        internal void AttachToBusiness()
        {
            _scanStart.BoundedValue = BusinessDataArea.ScanStart;
            _scanEnd.BoundedValue = BusinessDataArea.ScanEnd;
            _scanResolution.BoundedValue = BusinessDataArea.ScanResolution;

            _indexStart.BoundedValue = BusinessDataArea.IndexStart;
            _indexEnd.BoundedValue = BusinessDataArea.IndexEnd;
            _indexResolution.BoundedValue = BusinessDataArea.IndexResolution;

            AttachRangeProperties();
        }

        /// <summary>
        /// Stops the start/end triggers and empties both decorators, so no range is computed
        /// against a stale area while unbound.
        /// </summary>
        internal void DetachFromBusiness()
        {
            _actionTriggers.ClearAndStopAllListening();

            _scanRangeDecorator.SwapSource(null);
            _indexRangeDecorator.SwapSource(null);

            _scanStart.BoundedValue = null;
            _scanEnd.BoundedValue = null;
            _scanResolution.BoundedValue = null;
        }

        internal void UpdateIndexResolutionReadOnly(bool isReadOnly)
        {
            _indexResolution.IsReadOnly = isReadOnly;
        }

        #region Auxiliary methods

        /// <summary>
        /// Resets the shared builder on each call, so one builder instance serves every property.
        /// The display unit follows systemUnitChoice, and each unit gets its own increments,
        /// default and decimal digits.
        /// </summary>
        private static NumericProperty<double> CreateNumericProperty(NumericPropertyBuilder<double> doubleNumericPropertyBuilder, IBoundedValue<double> sourceValue, IObservableValue<UnitType> systemUnitChoice, IEnumerable<double> distanceIncrementsMm, double defaultIncrementMm, int decimalDigitsDistanceMm, IEnumerable<double> distanceIncrementsInch, double defaultDistanceIncrementInch, int decimalDigitsInch, string propertyName, bool isReadOnly = false)
        {
            return doubleNumericPropertyBuilder.Reset().SetUnit(systemUnitChoice).SetReadonly(isReadOnly).SetSourceValue(sourceValue)
                .AddUnitParameters(UnitType.Millimeter, distanceIncrementsMm, defaultIncrementMm, decimalDigitsDistanceMm)
                .AddUnitParameters(UnitType.Inch, distanceIncrementsInch, defaultDistanceIncrementInch, decimalDigitsInch)
                .BuildResult(propertyName + "_Property");
        }

        /// <summary>
        /// Creates a read-only value with effectively no bounds, computed on read as end minus
        /// start in start's unit: start 10 and end 250 give 240. Triggers on start and end raise
        /// its change notification, since nothing else signals a new difference. They are kept in
        /// _actionTriggers, which detach and dispose clear.
        /// </summary>
        private NumericProperty<double> CreateRangeProperty(BoundedValueBuilder<double> boundedValueBuilder, NumericPropertyBuilder<double> numericPropertyBuilder, NumericProperty<double> start, NumericProperty<double> end, string propertyName)
        {
            var rangeValue = boundedValueBuilder.Reset().SetDelegatedBoundary(() => Double.MinValue, () => Double.MaxValue).SetReadOnly(true).SetUnitType(start.BoundedValue.Unit)
                .SetValue(() => end.BoundedValue.Value - start.BoundedValue.Value).BuildResult(propertyName + "_Value");

            _actionTriggers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(start, value => { rangeValue.NotifyValuePropertyChanged(); }));
            _actionTriggers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(end, value => { rangeValue.NotifyValuePropertyChanged(); }));

            return numericPropertyBuilder.Reset().SetSourceValue(rangeValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue).BuildResult(propertyName + "_Property");
        }

        /// <summary>
        /// Disposes any previous range before building its replacement and swaps it into the
        /// decorator, so holders of ScanRange or IndexRange see the new range without fetching it
        /// again.
        /// </summary>
        private void AttachRangeProperties()
        {
            Action<string> logAction = DiagnosticSingleton.HandlePropertyLogging;

            var boundedValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(logAction, "AttachRangeProperties");
            var propertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(logAction, "AttachRangeProperties");

            _scanRange?.Dispose();
            _scanRange = CreateRangeProperty(boundedValueBuilder, propertyBuilder, _scanStart, _scanEnd, "ScanRange");
            _scanRangeDecorator.SwapSource(_scanRange);

            _indexRange?.Dispose();
            _indexRange = CreateRangeProperty(boundedValueBuilder, propertyBuilder, _indexStart, _indexEnd, "IndexRange");
            _indexRangeDecorator.SwapSource(_indexRange);
        }

        #endregion
    }
}
