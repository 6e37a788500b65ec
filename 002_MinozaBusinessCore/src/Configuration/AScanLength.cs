/*
 * Works out and programs the A-scan window of one group: its start, its range, the number of
 * points and the per-context delayed starts, all written to an IDataLayerAScanConfiguration.
 * Values are kept in seconds in three fields that SetSectorTime clears and refills on every
 * request, then converted to microseconds or nanoseconds when written out. A start request reuses
 * the window's current range, and a range request reuses the window's current start, each read
 * from the AScanWindowForGroup. The configuration is the window's own until
 * SetAScanGateConfiguration replaces it, after which every later write goes to the new one.
 */
using System;
using System.Collections.Generic;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.Offline;

namespace Minoza.BusinessCore.Configuration
{
    internal class AScanLength
    {
        private readonly DeviceCapabilities _capabilities;
        private readonly IPhasedArrayConventionalContextGroup _group;
        private readonly AScanWindowForGroup _aScanWindowForGroup;
        private readonly double _secondToMicrosecond;
        private readonly double _microsecondToSecond;
        private readonly double _secondToNanosecond;

        private IDataLayerAScanConfiguration _aScanConfiguration;
        private double _rangeInTime;
        private double _startInTime;
        private int _pointQuantity;

        /// <summary>
        /// Samples per second: a time resolution of 1e-8 s gives 1e8.
        /// </summary>
        private double SamplingRate => 1 / _capabilities.AscanTimeResolution;

        public AScanLength(IPhasedArrayConventionalContextGroup group, DeviceCapabilities capabilities, AScanWindowForGroup aScanWindowForGroup)
        {
            _capabilities = capabilities;
            _group = group;
            _aScanWindowForGroup = aScanWindowForGroup;
            _aScanConfiguration = _aScanWindowForGroup.AScanConfiguration;

            _secondToMicrosecond = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Microsecond);
            _secondToNanosecond = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Nanosecond);
            _microsecondToSecond = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Second);

            SetToDefault();
        }

        public void SetAScanGateConfiguration(IDataLayerAScanConfiguration ascanConfig)
        {
            _aScanConfiguration = ascanConfig;
        }

        /// <summary>
        /// Writes only when the configuration is the concrete AScanConfiguration type; any other
        /// implementation ignores the call.
        /// </summary>
        public void SetPointsQuantity(uint pointQuantity)
        {
            if (_aScanConfiguration is AScanConfiguration)
            {
                _aScanConfiguration.SetPointsQuantity(_group.GroupIdentifier, pointQuantity);
            }
        }

        public void SetRequestedAScanStart(double ascanStart)
        {
            SetSectorTime(GetSectorRange(), ascanStart);

            SetProgrammedAScanStart();
        }

        /// <summary>
        /// Order matters here. The point quantity comes from the rounded range, and the range is
        /// then recomputed from that quantity, so the stored range is always a whole number of
        /// scaled samples. The requested range goes out in microseconds, rounded to 6 decimals.
        /// </summary>
        public void SetRequestedAScanRange(double ascanRange)
        {
            SetSectorTime(ascanRange, GetSectorStart());

            CalculatePointQuantity();
            CalculateProgrammedRange();

            _aScanConfiguration.SetPointsQuantity(_group.GroupIdentifier, (uint)_pointQuantity);
            _aScanConfiguration.SetRequestedAScanRange(_group.GroupIdentifier, Math.Round(_rangeInTime * _secondToMicrosecond, 6));
            _aScanConfiguration.SetScaleFactor(_group.GroupIdentifier, _aScanWindowForGroup.ScaleFactor);

            SetProgrammedAScanLength();
        }

        /// <summary>
        /// Returns one start in nanoseconds per context, in Contexts order. The start is snapped to
        /// the nearest multiple of the time resolution, then each context's beam delay and the
        /// group's wedge delay, both in microseconds, are added and the sum is rounded again. No
        /// contexts gives an empty list.
        /// </summary>
        private List<double> GetDelayedStart(double ascanStart)
        {
            var result = new List<double>();

            var ascanRes = _capabilities.AscanTimeResolution;
            // Rounds to the nearest multiple, halves going up: 1.234 µs with 10 ns resolution
            // gives 123.4 + 0.5, floored to 123, so 1.23 µs.
            ascanStart = Math.Floor((ascanStart / ascanRes) + 0.5) * ascanRes;
            var wedgeDelay = _group.WedgeDelay.Value * _microsecondToSecond;

            foreach (var context in _group.Contexts)
            {
                double ascanStartWithWedgeDelayAndBeamDelay = ascanStart + (context.BeamDelay * _microsecondToSecond) + wedgeDelay;
                result.Add(BaseUtil.Net.Math.Rounding.RoundToResolutionLikeMXU42(ascanStartWithWedgeDelayAndBeamDelay, _capabilities.AscanTimeResolution) * _secondToNanosecond);
            }

            return result;
        }

        /// <summary>
        /// Clearing first leaves the point quantity at 0 until CalculatePointQuantity runs. Only
        /// the range is rounded to resolution here; the start is rounded later, when it is
        /// programmed.
        /// </summary>
        private void SetSectorTime(double timeRange, double timeStart)
        {
            SetToDefault();
            _startInTime = timeStart;
            _rangeInTime = BaseUtil.Net.Math.Rounding.RoundToResolutionLikeMXU42(timeRange, _capabilities.AscanTimeResolution);
        }

        private void SetToDefault()
        {
            _pointQuantity = 0;
            _rangeInTime = 0;
            _startInTime = 0;
        }

        private void CalculatePointQuantity()
        {
            // Rounding to 10 decimals removes floating-point noise, so 5e-6 s at 1e8 samples per
            // second gives exactly 500 before the scale-factor division and the resolution
            // ceiling.
            var calculatedPointQuantity = Math.Round(_rangeInTime * SamplingRate, 10);
            var pointQuantity = _aScanWindowForGroup.CeilPointQuantityToResolution(_capabilities.PhasedArrayCapabilities.PointQuantityResolution, calculatedPointQuantity / _aScanWindowForGroup.ScaleFactor);
            _pointQuantity = (int)pointQuantity;
        }

        private void CalculateProgrammedRange()
        {
            // Must run after CalculatePointQuantity because it overwrites the requested range: 250
            // points with scale factor 2 at 1e8 samples per second give 5e-6 s.
            _rangeInTime = _pointQuantity * _aScanWindowForGroup.ScaleFactor / SamplingRate;
        }

        private void SetProgrammedAScanLength()
        {
            _aScanConfiguration.SetAScanSignalLength(_group.GroupIdentifier, Math.Round(_rangeInTime * _secondToNanosecond, 10), _pointQuantity, _aScanWindowForGroup.ScaleFactor);
        }

        private void SetProgrammedAScanStart()
        {
            var gateStart = GetDelayedStart(_startInTime);

            _aScanConfiguration.SetAscanSignalStart(_group.GroupIdentifier, gateStart);
            _aScanConfiguration.SetRequestedAScanStart(_group.GroupIdentifier, BaseUtil.Net.Math.Rounding.RoundToResolutionLikeMXU42(_startInTime * _secondToMicrosecond, _capabilities.AscanTimeResolution));
        }

        private double GetSectorRange()
        {
            var rangeConvFactor = UnitUtils.GetConversionFactor(_aScanWindowForGroup.RangeInTime.Unit, UnitType.Second);
            return _aScanWindowForGroup.RangeInTime.Value * rangeConvFactor;
        }

        private double GetSectorStart()
        {
            var rangeConvFactor = UnitUtils.GetConversionFactor(_aScanWindowForGroup.RangeInTime.Unit, UnitType.Second);
            return _aScanWindowForGroup.StartInTime.Value * rangeConvFactor;
        }
    }
}
