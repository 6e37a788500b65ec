using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;

using ConversionUtils = UltrasoundFoundation.ConversionUtils;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Exposes one beam context's C-scan gate as start and range in both instrument time (tenths of
    /// a nanosecond) and depth (mm). All four values are read-only and computed on demand from the
    /// stored gate, so they always reflect the hardware configuration rather than a cached copy.
    /// </summary>
    internal class ContextCscanWindow : ICscanWindow
    {
        protected readonly BoundedValue<double> _startInTime;
        protected readonly BoundedValue<double> _rangeInTime;
        protected readonly BoundedValue<double> _startInDepth;
        protected readonly BoundedValue<double> _rangeInDepth;
        protected readonly IObservableValue<GateConfigurationType> _gateConfiguration;

        /// <summary>
        /// Data programming instance.
        /// </summary>
        protected Programming.IDataProgramming DataProgramming => _configParams.DataProgramming;

        /// <summary>
        /// C-scan configuration instance.
        /// </summary>
        protected Programming.IDataLayerCScanGateConfiguration CScanConfiguration => DataProgramming.Configuration.CScanGate;

        protected Programming.IDataLayerCapabilities Capabilities => DataProgramming.Capabilities;

        protected GroupIdentifier GroupId { get; }

        protected uint GateId { get; }

        /// <summary>
        /// Configuration parameter.
        /// </summary>
        protected readonly ConfigurationParameter _configParams;

        private readonly double _contextRefractedAngle;
        private readonly Func<double> _getVelocity;
        private readonly uint _contextId;

        /// <summary>
        /// Start of the C-Scan gate, in depth of propagation, in millimeters.
        /// </summary>
        public IBoundedValue<double> StartInDepth => _startInDepth;

        /// <summary>
        /// Range of the C-Scan gate, in depth of propagation, in millimeters.
        /// </summary>
        public IBoundedValue<double> RangeInDepth => _rangeInDepth;

        /// <summary>
        /// Start of the C-Scan gate, in instrument delay, in tenth of nanoseconds.
        /// </summary>
        /// <remarks>
        /// Strangely enough this property is in tenth of nanoseconds and not in microseconds as names would suggest.
        /// </remarks>
        public IBoundedValue<double> StartInTime => _startInTime;

        /// <summary>
        /// Range of the C-Scan gate, in instrument delay, in tenth of nanoseconds.
        /// </summary>
        ///  <remarks>
        /// Strangely enough this property is in tenth of nanoseconds and not in microseconds as names would suggest.
        /// </remarks>
        public IBoundedValue<double> RangeInTime => _rangeInTime;

        /// <summary>
        /// Stored gate start and width are in microseconds, while the public time values are in
        /// tenths of a nanosecond, so every read and write goes through these factors.
        /// </summary>
        private readonly double _microsecToTenthOfNanosec = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.TenthOfNanosecond);
        private readonly double _tenthOfNanosecToMicrosec = UnitUtils.GetConversionFactor(UnitType.TenthOfNanosecond, UnitType.Microsecond);
        private readonly double _microsecToSec = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Second);

        public ContextCscanWindow(ConfigurationParameter configParams, GroupIdentifier groupId, uint contextId, uint gateId, double contextRefractedAngle, Func<double> getVelocity, IObservableValue<GateConfigurationType> gateConfiguration)
        {
            _configParams = configParams;
            GroupId = groupId;
            _contextId = contextId;
            GateId = gateId;
            _contextRefractedAngle = contextRefractedAngle;
            _getVelocity = getVelocity;
            _gateConfiguration = gateConfiguration;

            // One builder serves all four values; each chain sets its own boundary delegates,
            // value getter, read-only flag and unit before BuildResult.
            BoundedValueBuilder<double> valueBuilder = new BoundedValueBuilder<double>(".ctor");

            _startInTime = valueBuilder
                .SetDelegatedBoundary(GetStartInTimeMinimum, GetStartInTimeMaximum)
                .SetValue(GetStartInTime)
                .SetReadOnly(true)
                .SetUnitType(UnitType.TenthOfNanosecond)
                .BuildResult(nameof(StartInTime));

            _rangeInTime = valueBuilder
                .SetDelegatedBoundary(GetRangeInTimeMinimum, GetRangeInTimeMaximum)
                .SetValue(GetRangeInTime)
                .SetReadOnly(true)
                .SetUnitType(UnitType.TenthOfNanosecond)
                .BuildResult(nameof(RangeInTime));

            _startInDepth = valueBuilder
                .SetDelegatedBoundary(GetStartInDepthMinimum, GetStartInDepthMaximum)
                .SetValue(GetStartInDepth)
                .SetReadOnly(true)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult(nameof(StartInDepth));

            _rangeInDepth = valueBuilder
                .SetDelegatedBoundary(GetRangeInDepthMinimum, GetRangeInDepthMaximum)
                .SetValue(GetRangeInDepth)
                .SetReadOnly(true)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult(nameof(RangeInDepth));
        }

        /// <summary>
        /// Sets C-Scan gate start and range values with respect to gate capabilities' limit, in instrument delay.
        /// </summary>
        /// <param name="startInTenthOfns">
        /// Start of the C-Scan gate, in instrument delay, in tenth of nanoseconds.
        /// </param>
        /// <param name="rangeInTenthOfns">
        /// Range of the C-Scan gate, in instrument delay, in tenth of nanoseconds.
        /// </param>
        public virtual void SetInTime(double startInTenthOfns, double rangeInTenthOfns)
        {
            // Each scope notifies only if its value actually changed. Depth values are wrapped
            // too, because a time write also moves the depth view.
            using (new NotifyIfObservableValueChanged<double>(_startInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInDepth))
            using (new NotifyIfObservableValueChanged<double>(_startInDepth))
            {
                // Range is clamped and stored first. Its limits come from capabilities only and do
                // not depend on the start.
                rangeInTenthOfns = Math.Max(rangeInTenthOfns, _rangeInTime.Minimum);
                rangeInTenthOfns = Math.Min(rangeInTenthOfns, _rangeInTime.Maximum);
                SetGateRangeInTime(rangeInTenthOfns);

                // Start is clamped after the new range has been stored: its maximum subtracts the
                // stored width, so start plus the new width stays within the maximal start.
                startInTenthOfns = Math.Max(startInTenthOfns, _startInTime.Minimum);
                startInTenthOfns = Math.Min(startInTenthOfns, _startInTime.Maximum);
                SetGateStartInTime(startInTenthOfns);
            }
        }

        /// <summary>
        /// Sets C-Scan gate start and range values in propagation depth.
        /// </summary>
        /// <param name="startInDepthmm">
        /// Start of the C-Scan gate, in depth of propagation, in millimeters.
        /// </param>
        /// <param name="rangeInDepthmm">
        /// Range of the C-Scan gate, in depth of propagation, in millimeters.
        /// </param>
        public virtual void SetInDepth(double startInDepthmm, double rangeInDepthmm)
        {
            // The same notification scopes as SetInTime, because a depth write also changes the
            // time view.
            using (new NotifyIfObservableValueChanged<double>(_startInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInDepth))
            using (new NotifyIfObservableValueChanged<double>(_startInDepth))
            {
                // Clamp in millimetres against limits converted with the current velocity and
                // refracted angle, so a velocity change moves these bounds. As in SetInTime, the
                // range is stored first, so the start's maximum leaves room for the new width.
                rangeInDepthmm = Math.Max(rangeInDepthmm, _rangeInDepth.Minimum);
                rangeInDepthmm = Math.Min(rangeInDepthmm, _rangeInDepth.Maximum);
                SetGateRangeInDepth(rangeInDepthmm);

                startInDepthmm = Math.Max(startInDepthmm, _startInDepth.Minimum);
                startInDepthmm = Math.Min(startInDepthmm, _startInDepth.Maximum);
                SetGateStartInDepth(startInDepthmm);
            }
        }

        /// <summary>
        /// Raises change notifications for both start views. Callers use it when the stored start
        /// has been changed elsewhere, since the values are computed and cannot detect this
        /// themselves.
        /// </summary>
        internal void NotifyStartChanged()
        {
            _startInTime.NotifyValuePropertyChanged();
            _startInDepth.NotifyValuePropertyChanged();
        }

        internal void NotifyRangeChanged()
        {
            _rangeInTime.NotifyValuePropertyChanged();
            _rangeInDepth.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Converts a depth start into a stored microsecond start, which includes the main-bang
        /// delay offset.
        /// </summary>
        private void SetGateStartInDepth(double startInDepthmm)
        {
            // A gate synchronized to the main bang is positioned from the pulse, so the wedge
            // delay and beam delay are added to the stored start. A gate synchronized to another
            // gate gets no offset.
            double gateStartDelay = GetGateStartDelay();

            // take correction in "path correction" mode and deduce the beam delay
            // (see GetGateStartInDepth: the natural computation would have been
            //                           "path without beam delay" = -refracted - beamDelay,
            //                           but since this difference doesn't make sense, we
            //                           change it to "refracted + beamDelay", this is
            //                           now the current behavior)
            // round the converted value like the MXU does (4.2)
            double startInMicroseconds = Math.Max(0, gateStartDelay + Rounding.RoundToResolutionLikeMXU42(ConversionUtils.Convert(startInDepthmm, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, _getVelocity(), UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree), 0.001));

            // The result is already floored at 0 microseconds, so any offset larger than a
            // negative depth is cut off here.
            CScanConfiguration.SetGateStart(GroupId, _contextId, GateId, startInMicroseconds);
        }

        /// <summary>
        /// Returns the microsecond offset between the stored gate start and the user-facing start.
        /// It is 0 unless the gate is main-bang synchronized.
        /// </summary>
        private double GetGateStartDelay()
        {
            double gateStartDelay = 0;

            // Synchronization is read for context 0 and applied to every context, so it is treated
            // as a group-wide setting.
            if (CScanConfiguration.GetGateSynchronization(GroupId, 0, GateId).IsMainBang)
            {
                gateStartDelay += _configParams.DataProgramming.GetWedgeDelay(GroupId);
                gateStartDelay += _configParams.DataProgramming.GetBeamDelay(GroupId, _contextId);
            }

            return gateStartDelay;
        }

        /// <summary>
        /// Width is a duration with no origin, so, unlike the start, no wedge or beam delay is
        /// added.
        /// </summary>
        private void SetGateRangeInDepth(double rangeInDepthmm)
        {
            // take correction in "path correction" mode and deduce the beam delay
            // (see GetGateStartInDepth: the natural computation would have been
            //                           "path without beam delay" = -refracted - beamDelay,
            //                           but since this difference doesn't make sense, we
            //                           change it to "refracted + beamDelay", this is
            //                           now the current behavior)
            double width = ConversionUtils.Convert(rangeInDepthmm, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, _getVelocity(), UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree);

            CScanConfiguration.SetGateWidth(GroupId, _contextId, GateId, width);
        }

        private void SetGateRangeInTime(double rangeInTenthOfns)
        {
            // Example: a range of 20000 tenths of a nanosecond is stored as a 2 microsecond width.
            double width = rangeInTenthOfns * _tenthOfNanosecToMicrosec;

            CScanConfiguration.SetGateWidth(GroupId, _contextId, GateId, width);
        }

        private void SetGateStartInTime(double startInTenthOfns)
        {
            double gateStartDelay = GetGateStartDelay();

            // Example: a 3 µs delay with a start of 10000 (1 µs) is stored as 4 µs. If the offset
            // makes the value negative, it is stored as 0 instead.
            double startInMicroseconds = Math.Max(0, gateStartDelay + startInTenthOfns * _tenthOfNanosecToMicrosec);

            CScanConfiguration.SetGateStart(GroupId, _contextId, GateId, startInMicroseconds);
        }

        private double GetRangeInDepth()
        {
            return ConversionUtils.Convert(CScanConfiguration.GetGateWidth(GroupId, _contextId, GateId), UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, _getVelocity(), UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree); // no beam delay to take into account
        }

        private double GetRangeInDepthMaximum()
        {
            double gateRangeMaximumInSeconds = GetMaximalGateRangeInSeconds();
            double velocity = _getVelocity();
            return ConversionUtils.Convert(gateRangeMaximumInSeconds, UnitType.Second, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, velocity, UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree);
        }

        private double GetRangeInDepthMinimum()
        {
            double gateRangeMinimumInSeconds =GetMinimalGateRangeInSeconds();
            double velocity = _getVelocity();
            return ConversionUtils.Convert(gateRangeMinimumInSeconds, UnitType.Second, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, velocity, UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree);
        }

        /// <summary>
        /// This is the inverse of SetGateStartInDepth: the delay is removed before converting to
        /// millimetres, so a write followed by a read gives the same value, apart from the 0.001 µs
        /// rounding.
        /// </summary>
        private double GetStartInDepth()
        {
            double gateStartDelay = GetGateStartDelay();


            // we minus the computed beam delay to get the raw computation
            // (see SetGateStartInDepth: the natural computation would have been
            //                           "path without beam delay" = -refracted - beamDelay,
            //                           but since this difference doesn't make sense, we
            //                           change it to "refracted + beamDelay", this is
            //                           now the current behavior)
            double start = ConversionUtils.Convert(CScanConfiguration.GetGateStart(GroupId, _contextId, GateId) - gateStartDelay, UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, _getVelocity(), UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree);

            double startInDepthMinimum = GetStartInDepthMinimum();
            double startInDepthMaximum = GetStartInDepthMaximum();

            // Clipped so a stored value left outside the limits, for example after a velocity or
            // width change, is never reported outside the bounds.
            return Clipping.Clip(start, startInDepthMinimum, startInDepthMaximum);
        }

        private double GetStartInDepthMaximum()
        {
            double gateStartMaximumInSeconds = GetMaximalGateStartInSeconds();
            double velocity = _getVelocity();
            return ConversionUtils.Convert(gateStartMaximumInSeconds, UnitType.Second, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, velocity, UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree);
        }

        private double GetStartInDepthMinimum()
        {
            double gateStartMinimumInSeconds = GetMinimalGateStartInSeconds();
            double velocity = _getVelocity();

            return ConversionUtils.Convert(gateStartMinimumInSeconds, UnitType.Second, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, velocity, UnitType.MeterPerSecond, _contextRefractedAngle, UnitType.Degree);
        }

        private double GetRangeInTime()
        {
            double width = CScanConfiguration.GetGateWidth(GroupId, _contextId, GateId);
            // Rounded to whole tenths of a nanosecond to hide floating-point residue from the
            // microsecond conversion.
            return Math.Round(width * _microsecToTenthOfNanosec);
        }

        private double GetRangeInTimeMaximum()
        {
            // Calls Capabilities directly, which returns the same value as the private
            // GetMaximalGateRangeInSeconds.
            double maxGateRangeInSeconds = Capabilities.GetMaximalGateRangeInSeconds();
            return UnitUtils.Convert(maxGateRangeInSeconds, UnitType.Second, UnitType.TenthOfNanosecond);
        }

        private double GetRangeInTimeMinimum()
        {
            double minGateRangeInSeconds = GetMinimalGateRangeInSeconds();
            return UnitUtils.Convert(minGateRangeInSeconds, UnitType.Second, UnitType.TenthOfNanosecond);
        }

        private double GetStartInTime()
        {
            double gateStartDelay = GetGateStartDelay();

            // Value is in microsec and Instrument delay is in tenth of nanosecond.
            double s = (CScanConfiguration.GetGateStart(GroupId, _contextId, GateId) - gateStartDelay) * _microsecToTenthOfNanosec;
            double startInTime = Math.Round(s);

            double minimum = GetStartInTimeMinimum();
            double maximum = GetStartInTimeMaximum();

            // The same clamp as GetStartInDepth, so the time and depth views agree on their
            // bounds.
            return Math.Min(Math.Max(minimum, startInTime), maximum);
        }

        private double GetStartInTimeMaximum()
        {
            double maxGateStartInSeconds = GetMaximalGateStartInSeconds();
            return UnitUtils.Convert(maxGateStartInSeconds, UnitType.Second, UnitType.TenthOfNanosecond);
        }

        private double GetStartInTimeMinimum()
        {
            double minGateStartInSeconds = GetMinimalGateStartInSeconds();
            return UnitUtils.Convert(minGateStartInSeconds, UnitType.Second, UnitType.TenthOfNanosecond);
        }

        private double GetMinimalGateStartInSeconds()
        {
            // The hardware limits apply to the absolute stored start, so the delay offset is
            // subtracted to express them in user-facing terms.
            double gateStartDelayInSeconds = GetGateStartDelay() * _microsecToSec;

            return Capabilities.GetMinimalGateStartInSeconds() - gateStartDelayInSeconds;
        }

        private double GetMaximalGateStartInSeconds()
        {
            double gateStartDelayInSeconds = GetGateStartDelay() * _microsecToSec;
            // The start maximum leaves room for the current width, so start plus width stays
            // within the hardware's maximal start. Widening the gate therefore lowers this bound.
            double gateRangeInSeconds = CScanConfiguration.GetGateWidth(GroupId, _contextId, GateId) * _microsecToSec;
            return Capabilities.GetMaximalGateStartInSeconds() - gateStartDelayInSeconds - gateRangeInSeconds;
        }

        private double GetMinimalGateRangeInSeconds()
        {
            return Capabilities.GetMinimalGateRangeInSeconds();
        }

        private double GetMaximalGateRangeInSeconds()
        {
            return Capabilities.GetMaximalGateRangeInSeconds();
        }
    }
}
