/*
 * Keeps a cache, keyed by group, of the A-scan length answers read back from each group's
 * programming interface. The answers are keyed by context id. Range reads are served from this
 * cache and refill it from the device when the group or the context is missing.
 * SetRequestedAScanLength sends the same range, point count and compression to every context the
 * device reports, then reads the answer back, so the cache holds what the device applied rather
 * than what was asked for. Calling ClearProgrammedAScanRangeCache forces the next read to query
 * the device again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using HALServiceGatewayBridge;

using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.Programming.Online {

    internal class AScanLengthConfiguration {

        /// <summary>
        /// The key is the group's numeric identifier, and each value maps context ids to their
        /// length info.
        /// </summary>
        private readonly Dictionary<uint, AScanLengthAnswer> _cacheAScanLengthProgramming = new Dictionary<uint, AScanLengthAnswer>();
        private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
        private readonly DeviceCapabilities _deviceCapabilities;

        public AScanLengthConfiguration(ProgrammingInterfaceProvider programmingInterfaceProvider, DeviceCapabilities capabilities) {
            _programmingInterfaceProvider = programmingInterfaceProvider;
            _deviceCapabilities = capabilities;
        }

        /// <summary>
        /// The cache is refilled when the group is absent or its answer is empty. The result is the
        /// range of the first entry in the answer's enumeration order, and First throws
        /// InvalidOperationException if the device still reports no contexts.
        /// </summary>
        public double GetAScanRange(GroupIdentifier groupId) {
            if (!_cacheAScanLengthProgramming.TryGetValue(groupId.Identifier, out AScanLengthAnswer ascanLengthAnswer) || ascanLengthAnswer.Count == 0) {
                FillProgrammedAScanRangeCache(groupId);
            }
            return _cacheAScanLengthProgramming[groupId.Identifier].First().Value.Range;
        }

        public double GetAScanRange(GroupIdentifier groupId, ushort contextId) {
            // The cache is refilled when the group is absent or lacks this context, so a new
            // context id triggers one fresh read before the lookup.
            if (!_cacheAScanLengthProgramming.TryGetValue(groupId.Identifier, out AScanLengthAnswer ascanLengths)|| !ascanLengths.TryGetValue(contextId, out _)) {
                FillProgrammedAScanRangeCache(groupId);
            }
            return _cacheAScanLengthProgramming[groupId.Identifier][contextId].Range;
        }

        /// <summary>
        /// This bypasses the cache and queries the device on every call, returning the first
        /// context's point quantity cast to int.
        /// </summary>
        public int GetPointsQuantity(GroupIdentifier groupId) {
            return (int)_programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanLength().Values.First().PointQuantity;
        }

        public void SetRequestedAScanLength(GroupIdentifier groupId, double range, int pointQuantity, int scaleFactor) {
            IProgramming programmer = _programmingInterfaceProvider.GetProgrammingInterface(groupId);

            // The request is built from the current answer, so it covers exactly the context ids
            // the device reports.
            AScanLengthRequest ascanLengthRequest = CreateAScanLengthRequest(programmer.GetAScanLength(), range, pointQuantity, scaleFactor);

            programmer.SetAScanLength(ascanLengthRequest);

            // The same programmer is passed in to avoid a second interface lookup, and the cache
            // then stores the values read back after the set.
            FillProgrammedAScanRangeCache(groupId, programmer);
        }

        public void ClearProgrammedAScanRangeCache() {
            _cacheAScanLengthProgramming.Clear();
        }

        /// <summary>
        /// Any existing entry for the group is overwritten.
        /// </summary>
        public void FillProgrammedAScanRangeCache(GroupIdentifier groupId, IProgramming programming = null) {
            IProgramming programmer = programming ?? _programmingInterfaceProvider.GetProgrammingInterface(groupId);
            _cacheAScanLengthProgramming[groupId.Identifier] = programmer.GetAScanLength();
        }

        private void ValidateProgrammedLengths(IProgramming programmer, AScanLengthRequest ascanLengthRequest) {
            int ixdx = 0;
            foreach (KeyValuePair<ushort, AScanLengthInfo> current in programmer.GetAScanLength()) {
                double range = ascanLengthRequest[ixdx].Range;
                double rangeInfo = current.Value.Range;
                uint pq = ascanLengthRequest[ixdx].PointQuantity;
                uint pqInfo = current.Value.PointQuantity;
                if (Comparison.AreNotEqual(range, rangeInfo, _deviceCapabilities.AscanTimeResolution)) {
                    throw new InvalidOperationException("Unable to program requested range");
                }
                if (Comparison.AreNotEqual(pq, pqInfo, _deviceCapabilities.AscanTimeResolution)) {
                    throw new InvalidOperationException("Point quantity should not change from requested value.");
                }
                ixdx++;
            }

        }

        /// <summary>
        /// The answer's info objects are modified in place and reused as request entries. For
        /// example, range 50, pointQuantity 320 and scaleFactor 2 give every context 320 points,
        /// range 50 and compression factor 2.
        /// </summary>
        private static AScanLengthRequest CreateAScanLengthRequest(AScanLengthAnswer ascanLengthAnswer, double range, int pointQuantity, int scaleFactor) {
            AScanLengthRequest request = new AScanLengthRequest();
            foreach (KeyValuePair<ushort, AScanLengthInfo> current in ascanLengthAnswer) {
                current.Value.PointQuantity = (uint)pointQuantity;
                current.Value.Range = range;
                current.Value.CompressionFactor = (uint)scaleFactor;
                request.Add(current.Value);
            }
            return request;
        }
    }
}
