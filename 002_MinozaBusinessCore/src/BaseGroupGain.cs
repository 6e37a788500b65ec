/*
 * Keeps a gain group's related decibel values as observable bounded values and keeps them
 * consistent. Acquisition gain is read and written through subclass methods, soft gain lives in a
 * field, and total gain is acquisition plus soft. Reference gain is a read-only value rounded to
 * 0.1 dB, and adjustment gain is total minus reference. Subclasses supply hardware programming,
 * gain limits and read-only rules. The programming mode decides where a change lands: online, soft
 * gain is folded into acquisition gain; offline, acquisition gain stays and the difference goes
 * into soft gain.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.Model;

namespace Minoza.BusinessCore
{
    public abstract class BaseGroupGain : IInternalGroupGain
    {
        /// <summary>
        /// Backing store for ReferenceGain, whose bounded value has no setter; it changes only
        /// through SetReferenceGainValue, which rounds it.
        /// </summary>
        private double _referenceGainValue;
        private readonly BoundedValue<double> _referenceGain;

        private double _softGainValue;
        private readonly BoundedValue<double> _softGain;

        private readonly BoundedValue<double> _totalGain;
        private readonly BoundedValue<double> _adjustmentGain;
        private readonly ObservableValue<bool> _hasAReferenceGain;
        private readonly BoundedValue<double> _acquisitionGain;

        private State _currentState;
    
        public IObservableValue<bool> HasAReferenceGain { get { return _hasAReferenceGain; } }

        public IBoundedValue<double> TotalGain { get { return _totalGain; } }

        public IBoundedValue<double> SoftGain { get { return _softGain; } }

        public IBoundedValue<double> ReferenceGain { get { return _referenceGain; } }

        public IBoundedValue<double> AcquisitionGain { get { return _acquisitionGain; } }

        public IBoundedValue<double> AdjustmentGain { get { return _adjustmentGain; } }

        /// <summary>
        /// Passed to ProgramGain by SetDeltaVt and subtracted from the adjustment gain's maximum.
        /// </summary>
        protected double DeltaVt { get; private set; }
        protected ConfigurationParameter ConfigurationParameter { get; }
        protected GroupIdentifier GroupIdentifier { get; }

        protected State State { get => _currentState; }

        protected BaseGroupGain(double lowerGainBoundary, double upperGainBoundary, double gainResolution, INotificationLock notificationLock,
            ConfigurationParameter configurationParameter,
            GroupIdentifier groupIdentifier,
            State currentState)
        {
            _softGainValue = 0;
            _currentState = currentState;

            GroupIdentifier = groupIdentifier;
            ConfigurationParameter = configurationParameter;
            DeltaVt = 0.0;
            // One builder is reused with Reset for each value. The adjustment gain is built after
            // the total and reference gains because its bounds are computed from their minimum,
            // maximum and value at that moment.
            BoundedValueBuilder<double> boundedValueBuilder = new BoundedValueBuilder<double>("BaseGroupGain")
            {
                NotificationLock = notificationLock
            };

            _referenceGain = boundedValueBuilder.Reset()
                .SetValue(GetReferenceGain)
                .SetUnitType(UnitType.Decibel)
                .SetFixedResolution(gainResolution)
                .SetReadOnly(true).BuildResult("ReferenceGain");

            ObservableValueBuilder<bool> observableValueBuilder = new ObservableValueBuilder<bool>("BaseGroupGain")
            {
                NotificationLock = notificationLock
            };

            _hasAReferenceGain = observableValueBuilder.Reset()
                .SetValue(GetHasReferenceGain, SetHasReferenceGain)
                .SetReadOnly(HasReferenceGainReadonly).BuildResult("HasAReferenceGain");

            _acquisitionGain = boundedValueBuilder.Reset()
                .SetUnitType(UnitType.Decibel)
                .SetFullBoundary(lowerGainBoundary, upperGainBoundary)
                .SetValue(GetAcquisitionGain, SetAcquisitionGain)
                .SetFixedResolution(gainResolution)
                .SetReadOnly(AcquisitionGainReadonly).BuildResult("AcquisitionGain");

            _totalGain = boundedValueBuilder.Reset()
                .SetUnitType(UnitType.Decibel)
                .SetFullBoundary(lowerGainBoundary, upperGainBoundary)
                .SetValue(GetTotalGain, SetTotalGain)
                .SetFixedResolution(gainResolution)
                .SetReadOnly(TotalGainReadOnly).BuildResult("TotalGain");

            _adjustmentGain = boundedValueBuilder.Reset()
                .SetUnitType(UnitType.Decibel)
                .SetFullBoundary(GetAdjustmentGainMinimum(), GetAdjustmentGainMaximum())
                .SetValue(GetAdjustmentGain, SetAdjustmentGain)
                .SetFixedResolution(gainResolution)
                .SetReadOnly(AdjustmentGainReadOnly).BuildResult("AdjustmentGain");


            // Read-only to consumers; this class still changes it with SetValue.
            _softGain = boundedValueBuilder.Reset()
                    .SetUnitType(UnitType.Decibel)
                    .SetValue(GetSoftGainValue, SetSoftGainValue)
                    .SetFixedResolution(gainResolution)
                    .SetReadOnly(true).BuildResult("SoftGain");
            UpdateAllGainsReadonlyStatus();
        }

        protected abstract double GetAcquisitionGain();
        protected abstract void SetAcquisitionGain(double value);
        protected abstract void SetTotalGain(double value);

        protected abstract SimpleInterval<double> GetGainLimits();
        
        protected abstract bool HasReferenceGainReadonly();
        protected abstract bool TotalGainReadOnly();
        protected abstract bool AdjustmentGainReadOnly();
        protected abstract bool AcquisitionGainReadonly();

        protected abstract bool GetHasReferenceGain();
        protected abstract void InternalSetHasReferenceGain(bool value);

        protected abstract void ProgramGain(double gain, double deltaVt);
        protected abstract void ProgramSoftGain(double gain);
        protected abstract double GetProgrammedGain();

        public void Dispose()
        {
            _hasAReferenceGain.Dispose();
            _referenceGain.Dispose();
            _softGain.Dispose();
            _acquisitionGain.Dispose();
            _totalGain.Dispose();
            _adjustmentGain.Dispose();
        }

        protected void ApplySetup(ContextGroupSetup newSetup, ConfigurationParameter configParams)
        {
            _hasAReferenceGain.SetValue(newSetup.HasAReferenceGain);

            // Online, the setup's soft gain is merged into acquisition gain and soft gain is
            // zeroed, so gain 20 and soft 3 give acquisition 23 and soft 0. Offline they stay 20
            // and 3. Total is 23 either way.
            if (configParams.DataProgramming.ProgrammingMode == ProgrammingMode.Online)
            {
                _acquisitionGain.SetValue(newSetup.Gain + newSetup.SoftGain);
                SetSoftGain(0);
            }
            else
            {
                _acquisitionGain.SetValue(newSetup.Gain);
                SetSoftGain(newSetup.SoftGain);
            }

            // Applied after the flag, so any reference recomputed while enabling the flag is
            // replaced by the setup's value.
            SetReferenceGain(newSetup.ReferenceGain);

            // DeltaVt falls back to 0 when the setup has no calibration state.
            SetDeltaVt(newSetup.CalibrationState?.DistanceGainSizingSetup.DeltaVt ?? 0);
        }

        protected void SetTotalGainMinimum(double lowerBoundary)
        {
            _totalGain.Minimum = lowerBoundary;
        }

        public void SetReferenceGain(double referenceGain)
        {
            SetReferenceGainValue(referenceGain);
        }

        public void SetReferenceGainAndResetOffset(double referenceGain)
        {
            SetReferenceGainValue(referenceGain);
            // Setting acquisition gain equal to the reference, as rounded, makes the adjustment gain
            // equal the soft gain, zero when soft is 0.
            SetAcquisitionGain(ReferenceGain.Value);
        }

        /// <summary>
        /// Total and adjustment gain are both computed from soft gain, so both are told to refresh.
        /// </summary>
        public void SetSoftGain(double value)
        {
            _softGain.SetValue(value);
            _totalGain.NotifyValuePropertyChanged();
            _adjustmentGain.NotifyValuePropertyChanged();
        }

        public void SetHasAReferenceGain(bool value)
        {
            _hasAReferenceGain.SetValue(value);
        }

        /// <summary>
        /// Limits and readonly flags are refreshed in every mode. The total minimum is set before
        /// the adjustment minimum, which is derived from it.
        /// </summary>
        public void OnStateChanged(State newState)
        {
            _currentState = newState;

            SetTotalGainLimits();
            SetAdjustmentGainMinimum();
            UpdateAllGainsReadonlyStatus();

            // Offline mode keeps soft gain separate, so nothing more is done.
            if (!ConfigurationParameter.IsProgrammingModeOnline())
            {
                return;
            }

            // Subclasses that report phased coherence keep their split between acquisition and
            // soft gain here.
            if (IsPhasedCoherenceEnabled())
            {
                return;
            }

            // The current total is read and clamped into the new limits before soft gain is
            // zeroed; reading it after zeroing would lose the soft part. With total 50 and maximum
            // 48, acquisition becomes 48 and soft becomes 0.
            var totalGain = TotalGain.Value;
            if (totalGain < TotalGain.Minimum)
            {
                totalGain = TotalGain.Minimum;
            }
            else if (totalGain > TotalGain.Maximum)
            {
                totalGain = TotalGain.Maximum;
            }

            SetSoftGainInternalAndNotifyAdjustmentGain(0.0);

            SetAcquisitionGain(totalGain);

            NotifyTotalGainValueChanged();
            NotifyAdjustmentGainValueChanged();
        }

        private void UpdateAllGainsReadonlyStatus()
        {
            _hasAReferenceGain.NotifyReadOnlyPropertyChanged();
            _totalGain.NotifyReadOnlyPropertyChanged();
            _adjustmentGain.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Equals total minus reference: acquisition 30, reference 25 and soft 2 give 7.
        /// </summary>
        private double GetAdjustmentGain()
        {
            return AcquisitionGain.Value - ReferenceGain.Value + GetSoftGainValue();
        }

        /// <summary>
        /// Online, soft gain is cleared and acquisition absorbs the whole adjustment, so reference
        /// 25 and value 7 give acquisition 32. Offline, acquisition is kept and soft gain moves by
        /// the difference from the current adjustment. With acquisition 30, reference 25 and soft 2
        /// (adjustment 7), setting 10 gives soft 5, which is then programmed.
        /// </summary>
        protected virtual void SetAdjustmentGain(double value)
        {
            if (IsProgrammingModeOnline())
            {
                ResetSoftGain();
                _acquisitionGain.SetValue(value + ReferenceGain.Value);
            }
            else
            {
                SetSoftGainInternal(SoftGain.Value + value - AdjustmentGain.Value);

                ProgramSoftGain(SoftGain.Value);
            }
        }

        /// <summary>
        /// Online, the reference becomes the current total, acquisition is set to that rounded
        /// reference and soft is cleared, leaving adjustment at 0. Offline, the reference is taken
        /// from the acquisition gain alone, so adjustment stays close to the soft gain.
        /// </summary>
        private void EnableReferenceGain()
        {
            if (IsProgrammingModeOnline())
            {
                SetReferenceGainAndResetOffset(AcquisitionGain.Value + SoftGain.Value);
                ResetSoftGain();
            }
            else
            {
                SetReferenceGainValue(AcquisitionGain.Value);
            }
        }

        /// <summary>
        /// Only the lower limit is applied; the total maximum keeps the constructor's upper
        /// boundary.
        /// </summary>
        private void SetTotalGainLimits()
        {
            var gainLimits = GetGainLimits();
            SetTotalGainMinimum(gainLimits.LowerBoundary);
        }

        /// <summary>
        /// The subclass stores the flag before anything else, so the value notification at the end
        /// reads the new state. Enabling derives a reference from the current gains; disabling only
        /// refreshes total gain.
        /// </summary>
        private void SetHasReferenceGain(bool value)
        {
            InternalSetHasReferenceGain(value);

            if (value)
            {
                EnableReferenceGain();
            }
            else
            {
                _totalGain.NotifyValuePropertyChanged();
            }

            _hasAReferenceGain.NotifyValuePropertyChanged();
            _adjustmentGain.NotifyValuePropertyChanged();
        }

        private double GetReferenceGain()
        {
            return _referenceGainValue;
        }

        /// <summary>
        /// Rounded to one decimal, so 23.46 becomes 23.5. Both adjustment bounds depend on the
        /// reference, so they are recomputed before the adjustment value is refreshed.
        /// </summary>
        private void SetReferenceGainValue(double value)
        {
            _referenceGainValue = Math.Round(value, 1);

            _referenceGain.NotifyValuePropertyChanged();

            SetAdjustmentGainMinimum();
            SetAdjustmentGainMaximum();

            _adjustmentGain.NotifyValuePropertyChanged();
        }

        private double GetTotalGain()
        {
            return GetAcquisitionGain() + GetSoftGainValue();
        }

        protected void SetAdjustmentGainMinimum()
        {
            _adjustmentGain.Minimum = GetAdjustmentGainMinimum();
        }

        protected double GetAdjustmentGainMinimum()
        {
            return _totalGain.Minimum - _referenceGain.Value;
        }

        private void SetAdjustmentGainMaximum()
        {
            _adjustmentGain.Maximum = GetAdjustmentGainMaximum();
        }

        /// <summary>
        /// Only the maximum subtracts DeltaVt. With total limits 0 to 80, reference 25 and DeltaVt
        /// 2, adjustment spans -25 to 53.
        /// </summary>
        protected double GetAdjustmentGainMaximum()
        {
            return _totalGain.Maximum - _referenceGain.Value - DeltaVt;
        }

        /// <summary>
        /// The soft gain value, total gain and adjustment gain all read soft gain through this
        /// method, so an override changes what all three report.
        /// </summary>
        protected virtual double GetSoftGainValue()
        {
            return _softGainValue;
        }

        protected virtual void SetSoftGainValue(double value)
        {
            _softGainValue = value;    
        }

        /// <summary>
        /// The old DeltaVt is removed from the programmed gain before it is replaced. A programmed
        /// 32 with old DeltaVt 2 leaves 30, which is reprogrammed with the new DeltaVt. The
        /// adjustment maximum is then recomputed.
        /// </summary>
        public virtual void SetDeltaVt(double value)
        {
            double programmedGain = GetProgrammedGain() - DeltaVt;
            DeltaVt = value;
            ProgramGain(programmedGain, DeltaVt);
            SetAdjustmentGainMaximum();
        }

        /// <summary>
        /// Adjustment gain is refreshed only while a reference gain is enabled.
        /// </summary>
        protected void SetSoftGainInternalAndNotifyAdjustmentGain(double value)
        {
            SetSoftGainInternal(value);

            if (HasAReferenceGain.Value)
            {
                _adjustmentGain.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// An approximately zero soft gain is left untouched, so nothing is written then.
        /// </summary>
        protected void ResetSoftGain()
        {
            if (!Comparison.AreApproximatelyEqual(GetSoftGainValue(), 0.0))
            {
                SetSoftGainInternal(0.0);
            }
        }

        protected void SetSoftGainInternal(double value)
        {
            _softGain.SetValue(value);
        }

        protected void NotifyTotalGainValueChanged()
        {
            _totalGain.NotifyValuePropertyChanged();
        }

        protected void NotifyAdjustmentGainValueChanged()
        {
            _adjustmentGain.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Null-conditional, so a call made before the acquisition gain is built does nothing.
        /// </summary>
        protected void NotifyAcquisitionGainValueChanged()
        {
            _acquisitionGain?.NotifyValuePropertyChanged();
        }

        protected void NotifyAcquisitionGainReadonlyPropertyChanged()
        {
            _acquisitionGain.NotifyReadOnlyPropertyChanged();
        }

        protected void NotifyAdjustmentReadonlyPropertyChanged()
        {
            _adjustmentGain.NotifyReadOnlyPropertyChanged();
        }

        protected void NotifyTotalGainReadonlyPropertyChanged()
        {
            _totalGain.NotifyReadOnlyPropertyChanged();
        }

        protected void NotifyHasReferenceValueReadonlyChange()
        {
            _hasAReferenceGain.NotifyReadOnlyPropertyChanged();
        }

        protected void NotifyHasReferenceValueChange()
        {
            _hasAReferenceGain.NotifyValuePropertyChanged();
        }

        protected bool IsProgrammingModeOnline()
        {
            return ConfigurationParameter.IsProgrammingModeOnline();
        }

        /// <summary>
        /// Gives the soft gain that makes acquisition plus soft reach the given total: total 35
        /// with acquisition 30 gives 5.
        /// </summary>
        protected double CalculateSoftGain(double totalGain)
        {
            return totalGain - GetAcquisitionGain();
        }

        /// <summary>
        /// Defaults to false. When an override returns true, OnStateChanged skips folding soft gain
        /// into acquisition gain.
        /// </summary>
        protected virtual bool IsPhasedCoherenceEnabled() => false;
    }
}
