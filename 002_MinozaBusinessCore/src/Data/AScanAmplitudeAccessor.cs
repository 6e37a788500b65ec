/*
 * Presents one contiguous slice of a shared amplitude buffer as a read-only list whose index 0 is
 * the slice start, and splits that slice into consecutive per-leg accessors over the same buffer.
 * The constructor checks the slice end against the buffer. It then walks the legs in order, and
 * each leg's range starts where the previous leg's range ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;

namespace Minoza.BusinessCore.Data
{
    internal class AScanAmplitudeAccessor : IAScanAmplitudeAccessor
    {
        public IReadOnlyList<IRelativeAmplitudeAccessor> Legs => _legAccessors;

        public int Count => _indexRange.Count;

        /// <summary>
        /// A relative index is shifted by the slice start: with First = 100, this[3] reads
        /// amplitudes[103].
        /// </summary>
        public float this[int index] => _amplitudes[GetAbsoluteIndex(index)];

        public AScanAmplitudeAccessor(float[] amplitudes, IndexRange indexRange, IReadOnlyCollection<IAScanLeg> legs)
        {
            if (indexRange.Last >= amplitudes.Length)
                throw new ArgumentOutOfRangeException("Specified index ranges goes out of the source amplitude buffer capacity.");
            _amplitudes = amplitudes;
            _indexRange = indexRange;
            _legAccessors = new List<AScanLegAmplitudeAccessor>(legs.Count);
            // Legs are packed back to back from the slice start: with First = 100 and legs of 10
            // and 20 positions, the ranges are 100–109 and 110–129.
            int offset = _indexRange.First;
            foreach (var leg in legs)
            {
                var range = IndexRange.CreateFromCount(offset, leg.PositionCount);
                _legAccessors.Add(new AScanLegAmplitudeAccessor(amplitudes, range));
                offset += leg.PositionCount;
            }
        }

        public int GetAbsoluteIndex(int relativeIndex)
        {
            return _indexRange.First + relativeIndex;
        }

        /// <summary>
        /// Yields Count values in order through the relative indexer.
        /// </summary>
        public IEnumerator<float> GetEnumerator()
        {
            for (int index = 0; index < _indexRange.Count; index++)
            {
                yield return this[index];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            for (int index = 0; index < _indexRange.Count; index++)
            {
                yield return this[index];
            }
        }

        private readonly List<AScanLegAmplitudeAccessor> _legAccessors;
        private readonly IndexRange _indexRange;
        private readonly float[] _amplitudes;
    }
}
