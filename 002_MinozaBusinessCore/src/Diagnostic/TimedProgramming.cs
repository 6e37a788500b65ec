/*
 * Wraps another programming implementation and forwards every ascan, gate, filter, interpolation,
 * TCG and context-id call to it unchanged, timing each one with a single shared stopwatch. After
 * the wrapped call returns, the elapsed time goes to a matching statistics method, then any answer
 * is returned as received. Statistics.Instance is used without a null check, so a statistics
 * instance must exist before any call. Disposal hands off to the wrapped object and detaches it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Diagnostic
{
    internal class TimedProgramming : IProgramming, IDisposable
    {
        /// <summary>
        /// Not readonly because Dispose clears it; any call after disposal throws
        /// NullReferenceException.
        /// </summary>
        private IProgramming _programmingImplementation;
        /// <summary>
        /// Restarted at the start of each forwarded call; since it is shared, overlapping calls
        /// from several threads would mix their readings.
        /// </summary>
        private readonly Stopwatch _watch;

        public TimedProgramming(IProgramming programmingImplementation)
        {
            _watch = new Stopwatch();
            _programmingImplementation = programmingImplementation;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the wrapped object does not implement
        /// IDisposable. The null-conditional only covers an already-cleared field, which makes a
        /// second Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)_programmingImplementation)?.Dispose();
            // Cleared so the wrapped object is not used or disposed again through this wrapper.
            _programmingImplementation = null;
        }

        #region Ascan

        public AScanConfigAnswer GetAScanConfig()
        {
            _watch.Restart();

            var result = _programmingImplementation.GetAScanConfig();

            // If the wrapped call throws, this line is skipped and nothing is recorded for the
            // failed call.
            Statistics.Instance.AddGetAScanConfig(_watch.Elapsed);

            return result;
        }

        /// <summary>
        /// Set methods time the sending of the request; the request object is passed through
        /// without change.
        /// </summary>
        public void SetAScanConfig(AScanConfigRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetAScanConfig(request);
            Statistics.Instance.AddSetAScanConfig(_watch.Elapsed);
        }

        public AScanLengthAnswer GetAScanLength()
        {
            _watch.Restart();
            var result = _programmingImplementation.GetAScanLength();
            Statistics.Instance.AddGetAScanLength(_watch.Elapsed);

            return result;
        }

        public void SetAScanLength(AScanLengthRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetAScanLength(request);
            Statistics.Instance.AddSetAScanLength(_watch.Elapsed);
        }

        public AScanStartAnswer GetAScanStart()
        {
            _watch.Restart();
            var result = _programmingImplementation.GetAScanStart();
            Statistics.Instance.AddGetAScanStart(_watch.Elapsed);

            return result;
        }

        public void SetAScanStart(AScanStartRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetAScanStart(request);
            Statistics.Instance.AddSetAScanStart(_watch.Elapsed);
        }
        #endregion

        #region Gate

        /// <summary>
        /// The gate methods pass the gate identifier through unchanged and keep no per-gate timing;
        /// all gates share one statistics counter per operation.
        /// </summary>
        public GateConfigAnswer GetGateConfig(ushort gateID)
        {
            _watch.Restart();
            var result = _programmingImplementation.GetGateConfig(gateID);
            Statistics.Instance.AddGetGateConfig(_watch.Elapsed);

            return result;
        }

        public void SetGateConfig(ushort gateID, GateConfigRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetGateConfig(gateID, request);
            Statistics.Instance.AddSetGateConfig(_watch.Elapsed);
        }

        public GateLengthAnswer GetGateLength(ushort gateID)
        {
            _watch.Restart();
            var result = _programmingImplementation.GetGateLength(gateID);
            Statistics.Instance.AddGetGateLength(_watch.Elapsed);

            return result;
        }

        public void SetGateLength(ushort gateID, GateLengthRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetGateLength(gateID, request);
            Statistics.Instance.AddSetGateLength(_watch.Elapsed);
        }

        public GateStartAnswer GetGateStart(ushort gateID)
        {
            _watch.Restart();
            var result = _programmingImplementation.GetGateStart(gateID);
            Statistics.Instance.AddGetGateStart(_watch.Elapsed);

            return result;
        }

        public void SetGateStart(ushort gateID, GateStartRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetGateStart(gateID, request);
            Statistics.Instance.AddSetGateStart(_watch.Elapsed);
        }

        #endregion

        #region Filters
        /// <summary>
        /// Filter information is timed as a single get or set pair, like the ascan settings.
        /// </summary>
        public FilterInformationAnswer GetFilterInformation()
        {
            _watch.Restart();
            var result = _programmingImplementation.GetFilterInformation();
            Statistics.Instance.AddGetFilterInformation(_watch.Elapsed);

            return result;
        }

        public void SetFilterInformation(FilterInformationRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetFilterInformation(request);
            Statistics.Instance.AddSetFilterInformation(_watch.Elapsed);
        }
        #endregion

        #region Interpolation
        public InterpolationConfigAnswer GetInterpolationConfig()
        {
            _watch.Restart();
            var result = _programmingImplementation.GetInterpolationConfig();
            Statistics.Instance.AddGetInterpolationConfig(_watch.Elapsed);

            return result;
        }

        public void SetInterpolationConfig(InterpolationConfigRequest request)
        {
            _watch.Restart();
            _programmingImplementation.SetInterpolationConfig(request);
            Statistics.Instance.AddSetInterpolationConfig(_watch.Elapsed);
        }
        #endregion

        #region TcgPoints
        /// <summary>
        /// TCG points are timed per call regardless of how many points the request or answer holds.
        /// </summary>
        public TCGPointsAnswer GetTcgPoints()
        {
            _watch.Restart();
            var result = _programmingImplementation.GetTcgPoints();
            Statistics.Instance.AddGetTcgPoints(_watch.Elapsed);

            return result;
        }

        public void SetTcgPoints(TCGPointsRequest points)
        {
            _watch.Restart();
            _programmingImplementation.SetTcgPoints(points);
            Statistics.Instance.AddSetTcgPoints(_watch.Elapsed);
        }

        /// <summary>
        /// Context ids are recorded under the context-group statistic rather than one named for
        /// this method; the returned list is passed back as the wrapped object gave it.
        /// </summary>
        public IReadOnlyList<ushort> GetContextIds()
        {
            _watch.Restart();
            var result = _programmingImplementation.GetContextIds();
            Statistics.Instance.AddGetContextGroup(_watch.Elapsed);

            return result;
        }
        #endregion
    }
}
