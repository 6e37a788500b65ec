/*
 * Programs one C-scan gate across every context of a group at once, where the base window handles
 * only one context. A time or depth request gets a start for each context from that context's
 * wedge-plus-beam delay (only when the gate is synchronized on the main bang) and, for depth, from
 * that context's own refracted angle. Starts are clamped to limits gathered over all contexts and
 * written in one group call, then widths are clamped and written, then the gate configuration type
 * is stored. Values read back through the inherited properties come from context 0 and the first
 * angle.
 */
using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using BaseUtil.Net.Unit;
using System.Linq;
using System.Collections.Generic;
using Minoza.BusinessCore.Programming;

namespace Minoza.BusinessCore
{
    internal class GroupCscanWindow : ContextCscanWindow
    {
        /// <summary>
        /// Context passed to the base, so inherited readback and limits, and the synchronization
        /// query here, all use context 0.
        /// </summary>
        private const uint ContextId = 0;

        /// <summary>
        /// One angle per context; its count sets how many contexts are programmed, and it is
        /// indexed by context id.
        /// </summary>
        private readonly List<double> _contextRefractedAngles;
        /// <summary>
        /// Kept here because the base copy is private; it is called at each conversion, so the
        /// current velocity is always used.
        /// </summary>
        private readonly Func<double> _getVelocity;
        private readonly IDataPipelineScopeFactory _acquisitionStopStartDelegateFactory;

        private readonly double _secToMicrosec = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Microsecond);
        private readonly double _tenthOfNanosectoMicrosec = UnitUtils.GetConversionFactor(UnitType.TenthOfNanosecond, UnitType.Microsecond);

        /// <summary>
        /// contextRefractedAngles.First() throws on an empty list, so at least one angle is
        /// required.
        /// </summary>
        public GroupCscanWindow(ConfigurationParameter configParams, GroupIdentifier groupId, uint gateId, List<double> contextRefractedAngles, Func<double> getVelocity, IObservableValue<GateConfigurationType> gateConfiguration, IDataPipelineScopeFactory acquisitionStopStartDelegateFactory)
            : base(configParams, groupId, ContextId, gateId, contextRefractedAngles.First(), getVelocity, gateConfiguration)
        {
            _contextRefractedAngles = contextRefractedAngles;
            _getVelocity = getVelocity;
            _acquisitionStopStartDelegateFactory = acquisitionStopStartDelegateFactory;
        }

        public override void SetInTime(double startInTenthOfns, double rangeInTenthOfns)
        {
            // check if changing this gate will require a stop in the acquisition pipeline
            // and prepare
            using (GetAcquisitionStopStartScope())
            using (new NotifyIfObservableValueChanged<double>(_startInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInDepth))
            using (new NotifyIfObservableValueChanged<double>(_startInDepth))
            {
                // Read from context 0 only and applied to all contexts.
                SynchronizationSource gateSynchronization = CScanConfiguration.GetGateSynchronization(GroupId, ContextId, GateId);

                // Materialized because the ids are enumerated several times below.
                List<int> contextIds = GetContextIds().ToList();
                IEnumerable<double> gateStartDelays = GetGateStartDelays(gateSynchronization.IsMainBang, contextIds);
                FindStartLimitsAmongAllContexts(contextIds, gateSynchronization, out double startMinimum, out double startMaximum);
                // The tenth-of-nanosecond factor is 0.0001, so 12000 becomes 1.2 µs; with a 3.5 µs
                // delay that context gets 4.7 µs before clamping.
                double startInMicroseconds = startInTenthOfns * _tenthOfNanosectoMicrosec;
                // Starts are written before the range limits are found, because those limits
                // subtract each context's stored start.
                CScanConfiguration.SetGroupGateStart(GroupId, GateId, contextIds.Zip(gateStartDelays, (contextId, delay) => Math.Max(Math.Min(delay + startInMicroseconds, startMaximum), startMinimum)));

                FindRangeLimitsAmongAllContexts(contextIds, gateSynchronization, out double rangeMinimum, out double rangeMaximum);
                // Zip stops at the shorter of the ids and this list, so only contexts present in
                // both get a width.
                IEnumerable<double> widths = Enumerable.Repeat(rangeInTenthOfns * _tenthOfNanosectoMicrosec, (int)_configParams.DataProgramming.Configuration.GetContextQuantity(GroupId));
                CScanConfiguration.SetGroupGateWidth(GroupId, GateId, contextIds.Zip(widths, (contextId, r) => { r = Math.Min(r, rangeMaximum); r = Math.Max(r, rangeMinimum); return r; }));

                // Records that the gate was last set in sound-path time rather than true depth.
                CScanConfiguration.SetGateConfiguration(GroupId, GateId, Model.UltrasoundTechnology.Gate.GateConfigurationType.SoundPath);
            }
        }

        public override void SetInDepth(double startInDepthmm, double rangeInDepthmm)
        {
            // check if changing this gate will require a stop in the acquisition pipeline
            // and prepare
            using (GetAcquisitionStopStartScope())
            using (new NotifyIfObservableValueChanged<double>(_startInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInTime))
            using (new NotifyIfObservableValueChanged<double>(_rangeInDepth))
            using (new NotifyIfObservableValueChanged<double>(_startInDepth))
            {
                SynchronizationSource gateSynchronization = CScanConfiguration.GetGateSynchronization(GroupId, ContextId, GateId);

                List<int> contextIds = GetContextIds().ToList();
                IEnumerable<double> gateStartDelays = GetGateStartDelays(gateSynchronization.IsMainBang, contextIds);
                // Start limits subtract each context's current stored width, since widths are
                // written after starts.
                FindStartLimitsAmongAllContexts(contextIds, gateSynchronization, out double startMinimum, out double startMaximum);
                // Each context uses its own refracted angle, so the same depth maps to a different
                // time per beam. Start and width are put on the whole tenths of a nanosecond the
                // setup keeps (as SetInTime takes them), so a setup saved and loaded again
                // programs the same times.
                IEnumerable<double> startsDeAngles = contextIds.Zip(gateStartDelays, (contextId, delay) => Math.Max(Math.Min(delay + Rounding.RoundToResolutionLikeMXU42(UltrasoundFoundation.ConversionUtils.Convert(startInDepthmm, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, _getVelocity(), UnitType.MeterPerSecond, _contextRefractedAngles[contextId], UnitType.Degree), _tenthOfNanosectoMicrosec), startMaximum), startMinimum));
                CScanConfiguration.SetGroupGateStart(GroupId, GateId, startsDeAngles);

                // Computed after the starts are stored, so each maximum reflects the new start.
                FindRangeLimitsAmongAllContexts(contextIds, gateSynchronization, out double rangeMinimum, out double rangeMaximum);
                IEnumerable<double> widths = contextIds.Select(contextId => Math.Max(Math.Min(Rounding.RoundToResolutionLikeMXU42(UltrasoundFoundation.ConversionUtils.Convert(rangeInDepthmm, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, _getVelocity(), UnitType.MeterPerSecond, _contextRefractedAngles[contextId], UnitType.Degree), _tenthOfNanosectoMicrosec), rangeMaximum), rangeMinimum));
                CScanConfiguration.SetGroupGateWidth(GroupId, GateId, widths); // no beam delay to take into account
                // Records that the gate was last set in true depth, unlike SetInTime.
                CScanConfiguration.SetGateConfiguration(GroupId, GateId, Model.UltrasoundTechnology.Gate.GateConfigurationType.TrueDepth);
            }
        }

        /// <summary>
        /// Takes the lowest minimum and the highest maximum over contexts, so the result is the
        /// widest envelope, not one that every context satisfies; with no contexts it returns
        /// MaxValue and MinValue unchanged.
        /// </summary>
        private void FindRangeLimitsAmongAllContexts(IEnumerable<int> contextIds, SynchronizationSource gateSynchronization, out double rangeMinimum, out double rangeMaximum)
        {
            rangeMinimum = double.MaxValue;
            rangeMaximum = double.MinValue;

            foreach (int contextId in contextIds)
            {
                FindRangeLimitsForOneContext(out double gateMinimal, out double gateMaximal, gateSynchronization, contextId);
                rangeMinimum = Math.Min(rangeMinimum, gateMinimal);
                rangeMaximum = Math.Max(rangeMaximum,gateMaximal);
            }
        }

        /// <summary>
        /// Same widest-envelope merge as for ranges, in microseconds.
        /// </summary>
        private void FindStartLimitsAmongAllContexts(IEnumerable<int> contextIds, SynchronizationSource gateSynchronization, out double startMinimum, out double startMaximum)
        {
            startMinimum = double.MaxValue;
            startMaximum = double.MinValue;

            foreach (int contextId in contextIds)
            {
                FindStartLimitsForOneContext(out double gateMinimal, out double gateMaximal, gateSynchronization, contextId);
                startMinimum = Math.Min(startMinimum, gateMinimal);
                startMaximum = Math.Max(startMaximum, gateMaximal);
            }
        }

        /// <summary>
        /// Results are in microseconds, the unit the configuration stores.
        /// </summary>
        private void FindStartLimitsForOneContext(out double startMin, out double startMax, SynchronizationSource gateSynchronization, int contextId)
        {
            double rangeOfContext = CScanConfiguration.GetGateWidth(GroupId, (uint)contextId, GateId);

            // Get Min and Max
            double gateMendM_inSec = Capabilities.GetMinimalGateStartInSeconds();
            double gateMendM = gateMendM_inSec * _secToMicrosec;
            double gateMaxStart_inSec = Capabilities.GetMaximalGateStartInSeconds();
            double maxStart = gateMaxStart_inSec * _secToMicrosec;

            // Main-bang starts count from the pulse, so the lower limit is zero and the gate end
            // must stay within the maximal start.
            if (gateSynchronization.IsMainBang)
            {
                startMin = 0; // 0 for all contexts
                startMax = maxStart - rangeOfContext;
            }
            else
            {
                // Outside main-bang synchronization the gate is referenced to another gate, whose
                // id Value must be present.
                uint refGateId = gateSynchronization.GateId.Value;

                double refStart = CScanConfiguration.GetGateStart(GroupId, (uint)contextId, refGateId);
                double refRange = CScanConfiguration.GetGateWidth(GroupId, (uint)contextId, refGateId);

                double refEnd = refStart + refRange;

                // The start may go negative down to the referenced gate's start, but not below the
                // capability minimum.
                startMin = Math.Max(-refStart, gateMendM);
                // Leaves room for this gate's width after the referenced gate's end; for example a
                // 100 µs maximum, 10 µs width and reference ending at 30 µs give 60 µs.
                startMax = maxStart - rangeOfContext - refEnd;
            }
        }

        private void FindRangeLimitsForOneContext(out double rangeMin, out double rangeMax, SynchronizationSource gateSynchronization, int contextId)
        {
            // The start stored for this context; the maximal width shrinks as the start grows.
            double gateStart = CScanConfiguration.GetGateStart(GroupId, (uint)contextId, GateId);

            // Get Min and Max
            double gateMendM_inSec = Capabilities.GetMinimalGateRangeInSeconds();
            double gateMendM = gateMendM_inSec * _secToMicrosec;
            double gateMaxStart_inSec = Capabilities.GetMaximalGateRangeInSeconds();
            double maxRange = gateMaxStart_inSec * _secToMicrosec;

            if (gateSynchronization.IsMainBang)
            {
                rangeMin = gateMendM;
                rangeMax = maxRange - gateStart;
            }
            else
            {
                uint refGateId = gateSynchronization.GateId.Value;

                double refStart = CScanConfiguration.GetGateStart(GroupId, (uint)contextId, refGateId);
                double refRange = CScanConfiguration.GetGateWidth(GroupId, (uint)contextId, refGateId);

                double refEnd = refStart + refRange;

                rangeMin = gateMendM;
                // As for the start, the referenced gate's end is also taken off the maximal width.
                rangeMax = maxRange - gateStart - refEnd;
            }
        }

        /// <summary>
        /// Returns one delay per context in context order, so it can be zipped with the context
        /// ids.
        /// </summary>
        private IEnumerable<double> GetGateStartDelays(bool isSynchroMainBang, IEnumerable<int> contextIds)
        {
            if (isSynchroMainBang)
            {
                // Sized by the angle count and indexed by context id; every slot is filled because
                // the ids are 0 to count-1.
                double[] delays = new double[_contextRefractedAngles.Count];
                // Read once, since the wedge delay is per group while the beam delay differs for
                // each context.
                double wedgeDelay = _configParams.DataProgramming.GetWedgeDelay(GroupId);

                foreach (int contextId in contextIds)
                {
                    delays[contextId] = wedgeDelay + _configParams.DataProgramming.GetBeamDelay(GroupId, (uint)contextId);
                }

                return delays;
            }
            else
            {
                // Gates synced to another gate get no wedge or beam delay.
                return Enumerable.Repeat(0d, _contextRefractedAngles.Count);
            }
        }

        private IEnumerable<int> GetContextIds()
        {
            // Context ids run from 0 to the angle count minus one.
            return Enumerable.Range(0, _contextRefractedAngles.Count);
        }

        /// <summary>
        /// Returned scopes are disposed by the caller's using statement after every gate write
        /// inside it is done.
        /// </summary>
        private IDisposable GetAcquisitionStopStartScope()
        {
            // We will only ask for a emergency stop on the HAL if it is a setup or a simulator
            // Otherwise, like this, it serve no purpose and only slow things down
            if (DataProgramming.ProgrammingMode == ProgrammingMode.Online)
            {
                return _acquisitionStopStartDelegateFactory.GetScopeFromAccessor();
            }
            // The same using statement works in every mode, with no stop or restart of
            // acquisition.
            return ScopeWrapper.Empty;
        }
    }
}
