/*
 * Exposes the A-scan window of one group and context as bounded values in time (tenths of a
 * nanosecond) and in depth (millimetres), reading both the requested and the programmed start and
 * range from the data layer's A-scan configuration. Time values come straight from the legacy
 * ultrasound unit. Depth values and depth bounds convert those time figures using the refracted
 * angle and a velocity fetched on every call. The bounds chain together: depth bounds are derived
 * from the time bounds, and the range maximum depends on the current start. Callers move the start
 * bounds through SetAScanStartLimits, which raises change notifications on both the time and depth
 * sides.
 */
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Every value here is read on demand through delegates, so nothing is cached except the
    /// start-time bounds. Each read reflects the configuration as it stands at that moment.
    /// </summary>
    internal class AscanWindowForContext : IAscanWindowReaderForContext, IDisposable
    {
        private readonly ConfigurationParameter _configParams;
        private readonly GroupIdentifier _groupId;
        private readonly uint _contextId;
        private readonly double _refractedAngle;
        /// <summary>
        /// This is called on every depth conversion and bound, not captured once. A velocity change
        /// therefore shows up on the next read without rebuilding the values.
        /// </summary>
        private readonly Func<double> _getVelocity;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly UnitConverter<double> _unitConverterTime;

        /// <summary>
        /// One boundary object is shared by StartInDepth and ProgrammedStartInDepth. Raising its
        /// events updates both, and disposing it affects both.
        /// </summary>
        private readonly Boundary<double> _startInDepthBoundaryDelegate;

        /// <summary>
        /// These are the only mutable bounds. They start from the device capabilities and are
        /// afterwards replaced only by SetAScanStartLimits.
        /// </summary>
        private double _startInTimeMinimum;
        private double _startInTimeMaximum;

        /// <summary>
        /// The value is in tenths of a nanosecond, the same unit as StartInTime.
        /// </summary>
        private const long MaxTimeErrorMargin = 5000;

        public virtual BoundedValue<double> StartInDepth { get; }
        public virtual BoundedValue<double> ProgrammedStartInDepth { get; }

        public virtual BoundedValue<double> RangeInDepth { get; }
        public virtual BoundedValue<double> ProgrammedRangeInDepth { get; }

        public virtual BoundedValue<double> StartInTime { get; }
        public virtual BoundedValue<double> RangeInTime { get; }

        /// <summary>
        /// This reads the group's point count on every access; it does not depend on the context.
        /// </summary>
        public int PointsQuantity => (int)AScanConfiguration.GetPointsQuantity(_groupId);

        IBoundedValue<double> IAscanWindowReaderForContext.StartInDepth => StartInDepth;
        IBoundedValue<double> IAscanWindowReaderForContext.ProgrammedStartInDepth => ProgrammedStartInDepth;

        IBoundedValue<double> IAscanWindowReaderForContext.RangeInDepth => RangeInDepth;
        IBoundedValue<double> IAscanWindowReaderForContext.ProgrammedRangeInDepth => ProgrammedRangeInDepth;

        IBoundedValue<double> IAscanWindowReaderForContext.StartInTime => StartInTime;
        /// <summary>
        /// This is a plain double, unlike StartInTime. It reads the programmed start, while
        /// StartInTime reads the requested start.
        /// </summary>
        public virtual double ProgrammedStartInTime => LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(AScanConfiguration.GetProgrammedAScanStart(_groupId, _contextId));

        IBoundedValue<double> IAscanWindowReaderForContext.RangeInTime => RangeInTime;
        public virtual double ProgrammedRangeInTime => LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(AScanConfiguration.GetProgrammedAScanRange(_groupId, _contextId));

        /// <summary>
        /// The getVelocity delegate must be non-null, because the depth getters call it without a
        /// check.
        /// </summary>
        public AscanWindowForContext(ConfigurationParameter configParams, GroupIdentifier groupId, uint contextId, double refractedAngle, Func<double> getVelocity, DeviceCapabilities capabilities)
        {
            _configParams = configParams;
            _groupId = groupId;
            _contextId = contextId;
            _refractedAngle = refractedAngle;
            _getVelocity = getVelocity;
            _deviceCapabilities = capabilities;

            // A single builder is reused, and Reset is called before each value so that no setting
            // carries over from the previous BuildResult.
            var builder = new BoundedValueBuilder<double>();

            _unitConverterTime = new UnitConverter<double>(UnitType.TenthOfNanosecond, UnitType.Second);

            // DeferUpdate stays true while the six bounded values are built and is set back to
            // false as the constructor's last step.
            AScanConfiguration.DeferUpdate = true;

            // The start bounds must be set before StartInTime is built, because its boundary
            // lambdas read these fields.
            _startInTimeMinimum = GetStartDefaultMinimumTime();
            _startInTimeMaximum = GetStartDefaultMaximumTime();
            StartInTime = builder.Reset()
                                 .SetReadOnly(true)
                                 .SetUnitType(UnitType.TenthOfNanosecond)
                                 .SetValue(GetStartInTime)
                                 .SetDelegatedBoundary(() => _startInTimeMinimum, () => _startInTimeMaximum)
                                 .BuildResult("StartInTime");

            // The range bounds are delegated to getters rather than stored. The maximum is
            // recomputed from the current start, rectification and point count on each read.
            RangeInTime = builder.Reset()
                                 .SetReadOnly(true)
                                 .SetUnitType(UnitType.TenthOfNanosecond)
                                 .SetValue(GetRangeInTime)
                                 .SetDelegatedBoundary(GetRangeMinimumTime, GetRangeMaximumTime)
                                 .BuildResult("RangeInTime");

            // This must exist before the two start-depth values are built, because both receive it
            // as their boundary strategy.
            _startInDepthBoundaryDelegate = new FullBoundaryDelegated<double>(GetStartMinimumDepth, GetStartMaximumDepth);

            StartInDepth = builder.Reset()
                                  .SetReadOnly(true)
                                  .SetUnitType(UnitType.Millimeter)
                                  .SetValue(GetStartInDepth)
                                  .SetBoundaryStrategy(_startInDepthBoundaryDelegate)
                                  .BuildResult("StartInDepth");

            ProgrammedStartInDepth = builder.Reset()
                                            .SetReadOnly(true)
                                            .SetUnitType(UnitType.Millimeter)
                                            .SetValue(GetProgrammedStartInDepth)
                                            .SetBoundaryStrategy(_startInDepthBoundaryDelegate)
                                            .BuildResult("ProgrammedStartInDepth");

            // Requested and programmed range depth share the same bound getters. Both bounds come
            // from RangeInTime's bounds.
            RangeInDepth = builder.Reset()
                                  .SetReadOnly(true)
                                  .SetUnitType(UnitType.Millimeter)
                                  .SetValue(GetRangeInDepth)
                                  .SetDelegatedBoundary(GetRangeMinimumDepth, GetRangeMaximumDepth)
                                  .BuildResult("RangeInDepth");

            ProgrammedRangeInDepth = builder.Reset()
                                            .SetReadOnly(true)
                                            .SetUnitType(UnitType.Millimeter)
                                            .SetValue(GetProgrammedRangeInDepth)
                                            .SetDelegatedBoundary(GetRangeMinimumDepth, GetRangeMaximumDepth)
                                            .BuildResult("ProgrammedRangeInDepth");

            AScanConfiguration.DeferUpdate = false;
        }

        /// <summary>
        /// This leaves every field at its default value. The public properties are virtual and can
        /// be overridden.
        /// </summary>
        internal AscanWindowForContext() { }

        public void SetAScanStartLimits(double lowerIn10ThNanosec, double upperIn10ThNanosec)
        {
            // These values are stored as given and later read as the StartInTime bounds, which are
            // reported in tenths of a nanosecond. No ordering or range check is made, so a lower
            // value above the upper value reaches StartInTime as given.
            _startInTimeMinimum = lowerIn10ThNanosec;
            _startInTimeMaximum = upperIn10ThNanosec;
            // StartInTime's bounds are read through lambdas over the fields, so notifying is
            // enough for listeners to see the new limits.
            StartInTime.NotifyMinimumPropertyChanged();
            StartInTime.NotifyMaximumPropertyChanged();
            // The start-depth bounds are converted from StartInTime.Minimum and Maximum, so they
            // change whenever the time limits change. These events update both start-depth values.
            _startInDepthBoundaryDelegate.RaiseMinimumChanged();
            _startInDepthBoundaryDelegate.RaiseMaximumChanged();
        }

        /// <summary>
        /// The configuration is resolved through the parameter chain on each access, not stored.
        /// </summary>
        private IDataLayerAScanConfiguration AScanConfiguration => _configParams.DataProgramming.Configuration.AScan;

        /// <summary>
        /// Requested start, converted to depth with the refracted angle and the current velocity.
        /// Compare GetProgrammedStartInDepth below, which reads the programmed start.
        /// </summary>
        private double GetStartInDepth()
        {
            return LegacyUnitConverter.ConvertToDepthFromLegacyUltrasoundUnit(AScanConfiguration.GetRequestedAScanStart(_groupId, _contextId), _refractedAngle, _getVelocity());
        }

        private double GetProgrammedStartInDepth()
        {
            return LegacyUnitConverter.ConvertToDepthFromLegacyUltrasoundUnit(AScanConfiguration.GetProgrammedAScanStart(_groupId, _contextId), _refractedAngle, _getVelocity());
        }

        private double GetRangeInDepth()
        {
            return LegacyUnitConverter.ConvertToDepthFromLegacyUltrasoundUnit(AScanConfiguration.GetRequestedAScanRange(_groupId, _contextId), _refractedAngle, _getVelocity());
        }

        private double GetProgrammedRangeInDepth()
        {
            return LegacyUnitConverter.ConvertToDepthFromLegacyUltrasoundUnit(AScanConfiguration.GetProgrammedAScanRange(_groupId, _contextId), _refractedAngle, _getVelocity());
        }

        /// <summary>
        /// Requested range, converted to time. There is no programmed counterpart as a bounded
        /// value; ProgrammedRangeInTime covers that case.
        /// </summary>
        private double GetRangeInTime()
        {
            return LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(AScanConfiguration.GetRequestedAScanRange(_groupId, _contextId));
        }

        private double GetStartInTime()
        {
            return LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(AScanConfiguration.GetRequestedAScanStart(_groupId, _contextId));
        }

        /// <summary>
        /// The device's A-scan start boundaries are passed through _unitConverterTime. These values
        /// are used only as the initial start bounds.
        /// </summary>
        private double GetStartDefaultMinimumTime()
        {
            return _unitConverterTime.Convert(_deviceCapabilities.ConventionalCapabilities.AScanStart.LowerBoundary);
        }

        private double GetStartDefaultMaximumTime()
        {
            return _unitConverterTime.Convert(_deviceCapabilities.ConventionalCapabilities.AScanStart.UpperBoundary);
        }

        private double GetRangeMinimumTime()
        {
            return _unitConverterTime.Convert(_deviceCapabilities.ConventionalCapabilities.AScanRange.LowerBoundary);
        }

        private double GetRangeMaximumTime()
        {
            // Upper range limit in tenths of a nanosecond: the device's maximum range, minus the
            // current requested start, minus a fixed margin of 5000 tenths (500 ns), so start plus
            // range stays under the device ceiling. Because it reads StartInTime.Value, the result
            // follows the current start rather than being fixed.
            double rangeTimeMaximum = _unitConverterTime.Convert(_deviceCapabilities.ConventionalCapabilities.AScanRange.UpperBoundary) - StartInTime.Value - MaxTimeErrorMargin;
            // The compression factor capability used depends on rectification: the
            // no-rectification upper boundary when rectification is off, otherwise the general
            // one.
            uint compressionFactor = AScanConfiguration.GetRectification(_groupId) == RectificationType.NoRectification ? _deviceCapabilities.ConventionalCapabilities.AScanNoRectificationCompressionFactor.UpperBoundary : _deviceCapabilities.ConventionalCapabilities.AScanCompressionFactor.UpperBoundary;
            int pointsQuantity = (int)AScanConfiguration.GetPointsQuantity(_groupId);

            // The range maximum is the smaller of two figures. Example: compression 4 and 1000
            // points give 400000; a device ceiling of 2000000 with a start of 100000 gives 2000000
            // − 100000 − 5000 = 1895000; the result is 400000.
            return Math.Min(compressionFactor * pointsQuantity * 100.0, rangeTimeMaximum);
        }

        /// <summary>
        /// The time value is treated as a full-path time without angle correction. It is converted
        /// to a half-path true depth using the velocity in metres per second and the refracted
        /// angle in degrees.
        /// </summary>
        private double GetStartMinimumDepth()
        {
            return UltrasoundFoundation.ConversionUtils.Convert(StartInTime.Minimum, UnitType.TenthOfNanosecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, _getVelocity(), UnitType.MeterPerSecond, _refractedAngle, UnitType.Degree);
        }

        private double GetStartMaximumDepth()
        {
            return UltrasoundFoundation.ConversionUtils.Convert(StartInTime.Maximum, UnitType.TenthOfNanosecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, _getVelocity(), UnitType.MeterPerSecond, _refractedAngle, UnitType.Degree);
        }

        /// <summary>
        /// This uses the same conversion as the start-depth bounds, applied to RangeInTime's
        /// bounds. The maximum therefore also tracks the current start time.
        /// </summary>
        private double GetRangeMinimumDepth()
        {
            return UltrasoundFoundation.ConversionUtils.Convert(RangeInTime.Minimum, UnitType.TenthOfNanosecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, _getVelocity(), UnitType.MeterPerSecond, _refractedAngle, UnitType.Degree);
        }

        private double GetRangeMaximumDepth()
        {
            return UltrasoundFoundation.ConversionUtils.Convert(RangeInTime.Maximum, UnitType.TenthOfNanosecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, _getVelocity(), UnitType.MeterPerSecond, _refractedAngle, UnitType.Degree);
        }

        /// <summary>
        /// Only the shared start-depth boundary object is disposed. The null check covers instances
        /// made with the parameterless constructor.
        /// </summary>
        public void Dispose()
        {
            _startInDepthBoundaryDelegate?.Dispose();
        }
    }
}
