/*
 * Memory zone collection whose zone lists are plain settable properties and whose behaviour rests
 * on a private dirty flag. Clear and PushBack set the flag. Clear, and the CopyFrom and CopyTo
 * overloads that test the flag, call the refresh method when it is set, and that method only
 * resets the flag.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.MemoryZonecollection")]
    public class MemoryZonecollection<T> : IMemoryZoneCollection<T>
        where T : struct
    {
        /// <summary>
        /// The refresh method is the only place that sets it back to false; the copy overloads that
        /// test it call that method before going on.
        /// </summary>
        private bool _isDirty = false;

        #region Properties

        /// <summary>
        /// Callers assign each of the four zone lists separately; the class does not derive any
        /// list from another.
        /// </summary>
        public IList<IMemoryZone<T>> DiscreteMemoryZones { get; set; }

        public IList<IMemoryZone<T>> AdjacentsMemoryZones { get; set; }

        public IReadOnlyList<IReadOnlyMemoryZone<T>> DiscreteReadOnlyMemoryZones { get; set; }

        public IReadOnlyList<IReadOnlyMemoryZone<T>> AdjacentsReadOnlyMemoryZones { get; set; }

        public int TotalCount { get; }

        public int TotalCapacity { get; }
        #endregion


        #region Methods
        public void Clear()
        {
            // The shim holds no zones to empty: the dirty flag is set and is cleared again by
            // the refresh call below.
            _isDirty = true;
            UpdateAdjacentsMemoryZones();
        }

        /// <summary>
        /// It only clears the dirty flag, so calling it when the flag is already clear has no
        /// effect.
        /// </summary>
        private void UpdateAdjacentsMemoryZones()
        {
            _isDirty = false;
        }

        public void FillAllZones(T value)
        {
            throw new NotImplementedException();
        }

        public void Add(IMemoryZone<T> zone)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The flag is set before anything else, so a later dirty check in a copy overload runs the
        /// refresh.
        /// </summary>
        public void PushBack(IMemoryZone<T> zone)
        {
            _isDirty = true;

            throw new NotImplementedException();
        }

        public int CopyFrom(IReadOnlyMemoryZone<T> source)
        {
            // Because Clear resets the flag itself, this check finds the flag set only after a
            // PushBack.
            if (_isDirty) UpdateAdjacentsMemoryZones();

            throw new NotImplementedException();
        }

        public int CopyFrom(T[] source)
        {
            throw new NotImplementedException();
        }

        public int CopyFrom(T[] source, int sourceOffset, int sourceCount)
        {
            throw new NotImplementedException();
        }

        public int CopyFrom(byte[] source)
        {
            // Same dirty check as the zone overload; the other byte and array CopyFrom overloads
            // make no such check.
            if (_isDirty) UpdateAdjacentsMemoryZones();
            throw new NotImplementedException();
        }

        public int CopyFrom(byte[] source, int sourceOffset, int sourceCount)
        {
            throw new NotImplementedException();
        }

        public int UnsafeCopyFromPinned(T[] pinnedSource)
        {
            throw new NotImplementedException();
        }

        public int UnsafeCopyFromPinned(T[] pinnedSource, int sourceOffset, int sourceCount)
        {
            throw new NotImplementedException();
        }

        public int UnsafeCopyFromPinned(byte[] pinnedSource)
        {
            throw new NotImplementedException();
        }

        public int UnsafeCopyFromPinned(byte[] pinnedSource, int sourceOffset, int sourceCount)
        {
            throw new NotImplementedException();
        }

        public int CopyTo(IMemoryZone<T> destination)
        {
            // The copy-out path also refreshes first when dirty, in this zone overload and in the
            // one-argument byte overload.
            if (_isDirty) UpdateAdjacentsMemoryZones();

            throw new NotImplementedException();
        }

        public int CopyTo(T[] destination, int destinationOffset = 0)
        {
            throw new NotImplementedException();
        }

        public int CopyTo(byte[] destination, int destinationOffset = 0)
        {
            throw new NotImplementedException();
        }

        public int UnsafeCopyToPinned(byte[] pinnedDestination, int destinationOffset = 0)
        {
            throw new NotImplementedException();
        }

        public int UnsafeCopyToPinned(T[] pinnedDestination, int destinationOffset = 0)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A call CopyTo(bytes) with one argument binds here rather than to the overload with a
        /// defaulted offset, because C# prefers the candidate that needs no default argument.
        /// </summary>
        public int CopyTo(byte[] destination)
        {
            if (_isDirty) UpdateAdjacentsMemoryZones();

            throw new NotImplementedException();
        }
        #endregion
    }
}
