/*
 * Presents a window of a shared amplitude array as a zero-based collection, where relative index i
 * reads or writes element First + i of the array. The indexer and GetAbsoluteIndex check the
 * relative index against the range count before translating it. Enumeration walks the window
 * through the same indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;


namespace Minoza.BusinessCore.Data
{
    class AScanLegAmplitudeAccessor : IRelativeAmplitudeAccessor
    {
        private readonly float[] _amplitudes;
        private readonly IndexRange _indexRange;

        public float this[int index]
        {
            get
            {
                ValidateRelativeIndex(index);
                return _amplitudes[RelativeToAbsolute(index)];
            }

            set
            {
                ValidateRelativeIndex(index);
                _amplitudes[RelativeToAbsolute(index)] = value;
            }
        }

        public int Count => _indexRange.Count;


        public AScanLegAmplitudeAccessor(float[] amplitudes, IndexRange indexRange)
        {
            // Only the upper end of the range is checked against the array length; for example, a
            // range ending at 9 needs at least 10 amplitudes.
            if(indexRange.Last >= amplitudes.Length)
            {
                throw new ArgumentOutOfRangeException();

            }

            // The array reference is stored as given, so writes through the indexer change the
            // caller's array.
            _amplitudes = amplitudes;
            _indexRange = indexRange;
        }

        public int GetAbsoluteIndex(int relativeIndex)
        {
            ValidateRelativeIndex(relativeIndex);
            return RelativeToAbsolute(relativeIndex);
        }

        #region Enumerator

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
        #endregion
                 
        /// <summary>
        /// Valid relative indexes run from 0 to Count - 1, wherever the range starts in the array.
        /// </summary>
        private void ValidateRelativeIndex(int index)
        {
            if (index < 0 || index >= _indexRange.Count)
            {
                throw new ArgumentOutOfRangeException("Trying to access an amplitude out of this leg's range.");
            }
        }

        private int RelativeToAbsolute(int relativeIndex)
        {
            return _indexRange.First + relativeIndex;
        }
    }
}
