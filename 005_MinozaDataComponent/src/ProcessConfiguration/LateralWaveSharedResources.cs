using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.MemoryZone;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Per-context buffers shared between lateral-wave components. Three lists stay in step, keyed
    /// by context id: processed samples, offsets and A-scan sizes.
    /// </summary>
    public class LateralWaveSharedResources : IDescriptable
    {
        /// <summary>
        /// Fill value that marks an offset sample as not set yet.
        /// </summary>
        public const short NoOffsetValue = short.MinValue;

        public LateralWaveSharedResources()
        {
            _processedContextBuffers = new List<Tuple<int, IMemoryZone<short>>>();
            _offSetBuffers = new List<Tuple<int, IMemoryZone<short>>>();
            _perContextAscanSizes = new List<Tuple<int, int>>();
        }

        #region ProcessedContextBuffers

        private readonly List<Tuple<int, IMemoryZone<short>>> _processedContextBuffers = null;

        private readonly List<Tuple<int, IMemoryZone<short>>> _offSetBuffers = null;

        /// <summary>
        /// Get processed context buffers.
        /// </summary>
        /// <returns>List of tuples storing ContextId and MemoryZone for samples</returns>
        public IReadOnlyList<Tuple<int, IMemoryZone<short>>> GetProcessedContextBuffers()
        {
            return _processedContextBuffers;
        }

        /// <summary>
        /// Add a processed context to lists
        /// </summary>
        /// <param name="contextId">ContextId to associate with all the synchronized list</param>
        /// <param name="ascanSize">AScan size used by the associated <paramref name="contextId"/></param>
        /// <param name="ascanBuffer">AScan source in memory for samples values</param>
        /// <param name="offSetBuffer">Offset buffers in memory</param>
        public void AddProcessedContext(int contextId, int ascanSize, IMemoryZone<short> ascanBuffer, IMemoryZone<short> offSetBuffer)
        {
            // A repeated context id is rejected before any list changes, so each id appears at
            // most once in every list.
            if (_processedContextBuffers.Exists(t => t.Item1 == contextId) ||
                _perContextAscanSizes.Exists(t => t.Item1 == contextId))
            {
                // Exists just to prevent corruption of the syncronized list below
                throw new Exception("Uh oh something went wrong with LateralWave in-memory resources...");
            }

            _processedContextBuffers.Add(new Tuple<int, IMemoryZone<short>>(contextId, ascanBuffer));
            _perContextAscanSizes.Add(new Tuple<int, int>(contextId, ascanSize));
            _offSetBuffers.Add(new Tuple<int, IMemoryZone<short>>(contextId, offSetBuffer));
            // Offsets start as "not set" for every sample, so a zero offset stays distinct from a
            // missing one.
            offSetBuffer.Fill(NoOffsetValue); // Init to 'No Offset Set'
        }

        /// <summary>
        /// Is there any processed channels.
        /// </summary>
        /// <returns>True if one or more processed channel is found, false otherwise.</returns>
        public bool HasProcessedContexts()
        {
            // True once at least one context has been added. Clear resets this to false.
            return _processedContextBuffers.Count > 0 && _perContextAscanSizes.Count > 0;
        }

        /// <summary>
        /// Search for a given context ID.
        /// </summary>
        /// <param name="contextId">The identifier of the context to obtain.</param>
        /// <returns>True if the context ID is found, false otherwise.</returns>
        public bool HasProcessedContext(int contextId)
        {
            var processedContexTupleIndex = _processedContextBuffers.FindIndex(t => t.Item1 == contextId);
            var perContextAscanSizeTupleIndex = _perContextAscanSizes.FindIndex(t => t.Item1 == contextId);

            return processedContexTupleIndex != -1 && perContextAscanSizeTupleIndex != -1;
        }

        /// <summary>
        /// Get a processed context.
        /// </summary>
        /// <param name="contextId">The identifier of the context to obtain.</param>
        /// <returns></returns>
        public IMemoryZone<short> GetProcessedContext(int contextId)
        {
            // Find returns null for an unknown id, so .Item2 then throws NullReferenceException.
            // Callers should check HasProcessedContext first.
            return _processedContextBuffers.Find(t => t.Item1 == contextId).Item2;

        }

        /// <summary>
        /// Get a offset buffer context.
        /// </summary>
        /// <param name="contextId">ContextId associated with this buffer</param>
        /// <returns>MemoryZone buffer for context</returns>
        public IMemoryZone<short> GetOffSetBuffers(int contextId)
        {
            // Same as above: an unknown id throws NullReferenceException rather than returning
            // null.
            return _offSetBuffers.Find(t => t.Item1 == contextId).Item2;
        }
        #endregion
        #region AscanSizes

        private readonly List<Tuple<int, int>> _perContextAscanSizes = null;

        /// <summary>
        /// Get a scan position in the zone
        /// </summary>
        /// <param name="contextId">ContextId associated with the data buffer</param>
        /// <param name="scanPositionIndex">Scan position index within the context</param>
        /// <returns>Scan position location in the Zone NOT the index</returns>
        public long GetAScanPositionInZone(int contextId, long scanPositionIndex)
        {
            // An unknown id throws NullReferenceException here.
            var ascanSize = _perContextAscanSizes.Find(t => t.Item1 == contextId).Item2;
            // Gives the sample offset of a position, not its index. For example, index 5 with an
            // A-scan size of 200 gives 1000.
            return scanPositionIndex * ascanSize;
        }

        #endregion

        /// <summary>
        /// Empties all three lists together so they stay aligned. The memory zones themselves are
        /// not released here.
        /// </summary>
        public void Clear()
        {
            _perContextAscanSizes.Clear();
            _processedContextBuffers.Clear();
            _offSetBuffers.Clear();
        }

        #region
        public override string ToString()
        {
            //Overriding object.Tostring with our GetDescription
            return GetDescription().ToString();
        }
        #endregion

        #region IDescriptable

        public ISerializableDescription GetDescription()
        {
            var nodeName = nameof(LateralWaveSharedResources);

            var leafNodes = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                {"Context", _processedContextBuffers.Select(context => $"Id: {context.Item1}").ToArray()}
            };

            return new SerializableDescription(nodeName, leafNodes, null);
        }

        #endregion
    }
}
