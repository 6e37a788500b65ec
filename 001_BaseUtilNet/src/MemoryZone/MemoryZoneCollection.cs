/*
 * Gathers zones of typed memory into one collection and copies data into, out of and between such
 * collections as if they were one sequence. Zones are appended in order to a discrete list while
 * TotalCount and TotalCapacity accumulate. The first read of the adjacent zones, or any fill or
 * copy, builds a second list in which runs of touching zones in the same memory are merged, and
 * sets the mapped flag. Once mapped, every Add throws until Clear resets both lists and the
 * totals, so all adds must come before the first copy or fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BaseUtil.Net.MemoryZone
{
    public class MemoryZoneCollection<T> : IMemoryZoneCollection<T>, IEquatable<MemoryZoneCollection<T>> where T : struct
    {
        /// <summary>
        /// Zones exactly as added, in order. Equals, GetHashCode, ContentEquals and
        /// CopyAllDiscreteMemoryZones all work on this list, not on the merged one.
        /// </summary>
        private          List<MemoryZoneBase<T>> _discreteMemoryZones;
        /// <summary>
        /// Built by UpdateAdjacentsMemoryZones from the discrete list. It only reflects the
        /// discrete list while _isMapped is true, and Clear empties it.
        /// </summary>
        private          List<MemoryZoneBase<T>> _adjacentsMemoryZones;

        /// <summary>
        /// Set once the adjacent list is built. While it is set, Add refuses new zones, so the
        /// merged list cannot fall out of step with the discrete one.
        /// </summary>
        private          bool                    _isMapped;
        /// <summary>
        /// In SingleSourceMode, the default, Add requires every zone to share the first zone's
        /// memory; in any other mode Add does not check memory.
        /// </summary>
        private readonly MemoryZoneCollectionSourceMode _memorySourceMode;

        public IReadOnlyList<IReadOnlyMemoryZone<T>> DiscreteReadOnlyMemoryZones => _discreteMemoryZones;
        public IReadOnlyList<IMemoryZone<T>>         DiscreteMemoryZones         => _discreteMemoryZones;

        public IReadOnlyList<IReadOnlyMemoryZone<T>> AdjacentsReadOnlyMemoryZones => AdjacentsMemoryZones;

        public IReadOnlyList<IMemoryZone<T>> AdjacentsMemoryZones
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Reading this property maps the collection, so after it any Add throws
                // InvalidOperationException until Clear.
                if (!_isMapped)
                {
                    UpdateAdjacentsMemoryZones();
                }

                return _adjacentsMemoryZones;
            }
        }

        /// <summary>
        /// Sums of Count and Capacity over the discrete zones, increased only in
        /// Add(MemoryZoneBase) and reset only by Clear.
        /// </summary>
        public int TotalCount       { get; private set; }
        public int TotalCapacity    { get; private set; }
        /// <summary>
        /// Byte sizes are derived from the item size, e.g. 10 items of a 4-byte T give 40 bytes.
        /// </summary>
        public int TotalCountInBytes    => TotalCount * SizeOfItem;
        public int TotalCapacityInBytes => TotalCapacity * SizeOfItem;

        public int  SizeOfItem => StaticSizeOfItem;
        public static int StaticSizeOfItem;

        static MemoryZoneCollection()
        {
            // Unsafe.SizeOf gives the size of T, computed once per closed generic type and shared
            // by all its instances.
            StaticSizeOfItem = System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
        }

        public bool IsMapped   => _isMapped;

        public MemoryZoneCollectionSourceMode MemorySourceMode => _memorySourceMode;

        /// <summary>
        /// Defaults to SingleSourceMode, so every added zone must share the first zone's memory.
        /// </summary>
        public MemoryZoneCollection() : this(MemoryZoneCollectionSourceMode.SingleSourceMode)
        {
        }

        public MemoryZoneCollection(MemoryZoneCollectionSourceMode sourceMode)
        {
            _memorySourceMode               = sourceMode;
            _discreteMemoryZones            = new List<MemoryZoneBase<T>>();
            _adjacentsMemoryZones           = new List<MemoryZoneBase<T>>();

            _isMapped                       = false;
        }

        /// <summary>
        /// Unmaps as well as empties; this is the only way to allow Add again after a copy or fill.
        /// </summary>
        public void Clear()
        {
            _isMapped            = false;
            _discreteMemoryZones.Clear();
            _adjacentsMemoryZones.Clear();
            TotalCount           = 0;
            TotalCapacity        = 0;
        }

        /// <summary>
        /// Walks the discrete zones in order, collecting a run of index ranges while each zone
        /// shares the previous zone's memory (compared with ==) and starts right after the previous
        /// zone's End. When a run breaks, its ranges go through MergeAdjacents and one MemoryZone
        /// is emitted per remaining range, then a new run starts. It does nothing when already
        /// mapped.
        /// </summary>
        public void UpdateAdjacentsMemoryZones()
        {
            if (!_isMapped)
            {
                _adjacentsMemoryZones.Clear();
                if (_discreteMemoryZones.Count > 0)
                {
                    var indexRanges = new IndexRangeCollection();

                    var zone0      = _discreteMemoryZones[0];
                    indexRanges.Add(zone0.IndexRange);


                    for (int i = 1; i < _discreteMemoryZones.Count; i++)
                    {
                        var zoneI = _discreteMemoryZones[i];
                        var arrayI = zoneI.Memory;
                        var zoneIM1 = _discreteMemoryZones[i - 1];
                        var arrayIM1 = zoneIM1.Memory;

                        // Both tests must hold. Ranges 0-3 then 4-7 continue the run because 3+1
                        // == 4. Ranges 4-7 then 10-11 break it, and so do zones in different
                        // memories even when their indexes touch.
                        if (arrayI == arrayIM1 && zoneIM1.IndexRange.End + 1 == zoneI.IndexRange.First)
                        {
                            indexRanges.Add(zoneI.IndexRange);
                        }
                        else
                        {
                            indexRanges.MergeAdjacents();

                            for (int indexInRanges = 0; indexInRanges < indexRanges.Count; indexInRanges++)
                            {
                                // arrayIM1 is the memory of every zone in the finished run, since
                                // each of them matched its predecessor's memory.
                                var adjacentZone = new MemoryZone<T>(arrayIM1, indexRanges[indexInRanges]);

                                _adjacentsMemoryZones.Add(adjacentZone); // Here DiscretMemoryZone Are adjacents 
                            }

                            // The zone that broke the run becomes the first range of the next run.
                            indexRanges.Clear();
                            indexRanges.Add(zoneI.IndexRange);
                        }
                    }

                    // The last run is never closed inside the loop, so it is merged and emitted
                    // here with the last zone's memory, which the whole run shares.
                    indexRanges.MergeAdjacents();

                    // Add lasts
                    var lastArray = _discreteMemoryZones[_discreteMemoryZones.Count - 1].Memory;

                    for (int indexInRanges = 0; indexInRanges < indexRanges.Count; indexInRanges++)
                    {
                        var adjacentZone = new MemoryZone<T>(lastArray, indexRanges[indexInRanges]);
                        _adjacentsMemoryZones.Add(adjacentZone); // Here DiscretMemoryZone Are adjacents 
                    }
                }
                // Set even when there are no zones, so an empty collection also refuses Add until
                // Clear.
                _isMapped = true;
            }
        }

        /// <summary>
        /// Maps first and then fills through the merged zones, so calling it also locks the
        /// collection against Add.
        /// </summary>
        public void FillAllZones(T value)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            foreach (var forEachZone in AdjacentsMemoryZones)
            {
                forEachZone.Fill(value);
            }
        }

        /// <summary>
        /// Any IMemoryZone implementation other than MemoryZoneBase is added as a MemoryZone over the
        /// same array and range.
        /// </summary>
        public void Add(IMemoryZone<T> subZone)
        {
            // A MemoryZoneBase instance is stored as it is, so the collection holds the caller's
            // own zone object.
            var zone = subZone as MemoryZoneBase<T>;
            if (zone != null)
            {
                Add(zone);
            }
            else
            {
                // A null argument reaches this branch because the as cast yields null, so the
                // check sits here.
                if (subZone == null) throw new ArgumentNullException();
                // Any other implementation is taken as a zone over the same array and range.
                Add(new MemoryZone<T>(subZone.Memory, subZone.IndexRange));
            }
        }

        public void Add(MemoryZoneBase<T> subZone)
        {
            if (subZone == null) throw new ArgumentNullException();
            if (_isMapped) throw new InvalidOperationException("Can not add to a mapped Collection.  Call Clear before adding again");
            // Only this mode checks memory: each new zone must have the same memory as the first
            // zone, compared with !=. The first zone added sets that memory.
            if (_memorySourceMode == MemoryZoneCollectionSourceMode.SingleSourceMode)
            {
                if (_discreteMemoryZones.Count > 0)
                {
                    var firstArray = _discreteMemoryZones[0].Memory;
                    var subZoneArray = subZone.Memory;
                    if (firstArray != subZoneArray)
                    {
                        throw new ArgumentException("MemoryZones does't belong to the same Allocator");
                    }
                }
            }
            // The totals grow only here, e.g. zones with Count 3 and 5 give TotalCount 8.
            _discreteMemoryZones.Add(subZone);
            TotalCount    += subZone.Count;
            TotalCapacity += subZone.Capacity;
        }
        public void Add(MemoryZoneCollection<T> zones)
        {
            // Each of the other collection's zone objects goes through Add, so the mapped and mode
            // checks apply to each one. If one throws, the zones added before it stay in this
            // collection.
            if (_isMapped) throw new InvalidOperationException("Can not add to a mapped Collection.  Call Clear before adding again");
            for (int i = 0; i < zones.DiscreteMemoryZones.Count; i++)
            {
                var zone = zones._discreteMemoryZones[i];
                Add(zone);
            }
        }

        /// <summary>
        /// Every CopyFrom overload maps first and then fills the merged zones from the start of the
        /// collection. The result is the count of items copied, or 0 when the source holds more
        /// than TotalCount items.
        /// </summary>
        public int CopyFrom(IReadOnlyMemoryZone<T> source)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            return CopyFromSequentially(source);
        }

        public int CopyFrom(T[] source)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            if (source == null) throw new ArgumentNullException(nameof(source));
            return CopyFromSequentially(new MemoryZone<T>(source));
        }
        public int CopyFrom(T[] source, int sourceOffset, int sourceCount)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            if (source == null) throw new ArgumentNullException(nameof(source));
            return CopyFromSequentially(new MemoryZone<T>(source, sourceOffset, sourceCount));
        }

        /// <summary>
        /// Byte sources are read as whole items of SizeOfItem bytes, and the result counts items,
        /// not bytes.
        /// </summary>
        public int CopyFrom(byte[] source)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            if (source == null) throw new ArgumentNullException(nameof(source));
            return CopyFromSequentially(source, 0, source.Length);
        }
        public int CopyFrom(byte[] source, int sourceOffset, int sourceCount)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            return CopyFromSequentially(source, sourceOffset, sourceCount);
        }

        /// <summary>
        /// The pinned variants map and then call the matching CopyFrom, whose own mapping step is
        /// then a no-op.
        /// </summary>
        public int UnsafeCopyFromPinned(T[] pinnedSource)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            return CopyFrom(pinnedSource);
        }
        public int UnsafeCopyFromPinned(T[] pinnedSource, int sourceOffset, int sourceCount)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            return CopyFrom(pinnedSource, sourceOffset, sourceCount);
        }
        public int UnsafeCopyFromPinned(byte[] pinnedSource)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            return CopyFrom(pinnedSource);
        }
        public int UnsafeCopyFromPinned(byte[] pinnedSource, int sourceOffset, int sourceCount)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }
            return CopyFrom(pinnedSource, sourceOffset, sourceCount);
        }

        /// <exception cref="ArgumentNullException"> Destination can not be null </exception>
        /// <exception cref="ArgumentOutOfRangeException"> Destination capacity must be greater than source count </exception>
        public int CopyTo(IMemoryZone<T> destination)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            if (destination == null) throw new ArgumentNullException("Destination can not be null");
            // The destination's Count, not only its Capacity, must equal TotalCount. E.g. 10 items
            // into a zone of Count 8 and Capacity 12 pass this test but fail the next one.
            if (TotalCount > destination.Capacity)
                throw new ArgumentOutOfRangeException("Not enough space on destination to copy");

            if (TotalCount != destination.Count)
                throw new NotSupportedException("Source and destination count must be equals (We don't play with destination capacity in this implementation)");
            return CopyToOneContiguousZone(destination);
        }

        public int CopyTo(IMemoryZoneCollection<T> destination)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            // An empty source returns 0 before the destination is checked, so a null destination
            // is accepted in that case.
            if (TotalCount == 0)
            {
                return 0;
            }

            if (destination == null) throw new ArgumentNullException("Destination can not be null");
            // The discrete zone counts must match. Reading destination.AdjacentsMemoryZones below
            // also maps the destination.
            if (_discreteMemoryZones.Count != destination.DiscreteMemoryZones.Count)
                throw new ArgumentException("Incompatible destination");
            if (TotalCount > destination.TotalCapacity)
                throw new ArgumentOutOfRangeException("Not enough space on destination to copy");
            // TotalCount must not exceed destination.TotalCount; unlike the single-zone overload,
            // a larger destination count is allowed.
            if (TotalCount > destination.TotalCount)
                throw new NotSupportedException("Source and destination count must be equals (We don't play with destination capacity in this implementation)");
            // Chooses a strategy. Differing merged counts fall back to pairing discrete zones by
            // position. A single merged destination zone takes all items back to back. Otherwise
            // merged zones are paired by position. E.g. source merged zones of 4 and 6 against one
            // destination merged zone of 10 take the second path.
            if (destination.AdjacentsMemoryZones.Count != _adjacentsMemoryZones.Count)
            {
                return CopyAllDiscreteMemoryZones(destination);
            }

            if (destination.AdjacentsMemoryZones.Count == 1)
            {
                return CopyToOneContiguousZone(destination.AdjacentsMemoryZones[0]);
            }

            return CopyManyToMany(destination);
        }
        /// <summary>
        /// Writes the merged zones back to back into the array, starting at destinationOffset. E.g.
        /// zones of 4 and 6 at offset 2 fill indexes 2-5 and then 6-11. Returns the sum of what
        /// each zone copy reports.
        /// </summary>
        public int CopyTo(T[] destination, int destinationOffset = 0)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            if (destination == null) throw new ArgumentNullException("Destination can not be null");
            var totalCount = 0;
            foreach (var thisMemoryZoneBase in _adjacentsMemoryZones)
            {
                var destinationMemoryZone = new MemoryZone<T>(destination, IndexRange.CreateFromCount(destinationOffset, thisMemoryZoneBase.Count));
                totalCount           += thisMemoryZoneBase.CopyTo(destinationMemoryZone);
                destinationOffset += thisMemoryZoneBase.Count;
            }

            return totalCount;
        }

        /// <summary>
        /// The same walk over bytes: the offset advances by each zone's CountInBytes, e.g. 4 items
        /// of 8 bytes move it by 32.
        /// </summary>
        public int CopyTo(byte[] destination, int destinationOffset = 0)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            if (destination == null) throw new ArgumentNullException("Destination can not be null");


            var totalCount = 0;
            foreach (var thisMemoryZoneBase in _adjacentsMemoryZones)
            {
                totalCount        += thisMemoryZoneBase.CopyTo(destination, destinationOffset);
                destinationOffset += thisMemoryZoneBase.CountInBytes;
            }

            return totalCount;
        }

        /// <summary>
        /// Maps, then forwards to the matching CopyTo overload.
        /// </summary>
        public int UnsafeCopyToPinned(byte[] pinnedDestination, int destinationOffset = 0)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            return CopyTo(pinnedDestination, destinationOffset);
        }

        public int UnsafeCopyToPinned(T[] pinnedDestination, int destinationOffset = 0)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            return CopyTo(pinnedDestination, destinationOffset);
        }

        public int CopyTo(byte[] destination)
        {
            if (!_isMapped)
            {
                UpdateAdjacentsMemoryZones();
            }

            return CopyTo(destination, 0);
        }

        /// <summary>
        /// Anything that is not a MemoryZoneCollection&lt;T&gt;, including null, compares unequal.
        /// </summary>
        public bool Equals(IReadOnlyMemoryZoneCollection<T> other) => Equals(other as MemoryZoneCollection<T>);

        // Contiguous Equals methode will be different from a normal Equal for array.  We will assume here that the other one could by equals if
        //  This one if either not contiguous or not at index zero or both
        public bool Equals(MemoryZoneCollection<T> other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Equal only if both collections hold the same number of discrete zones and each pair,
            // taken in order, is equal by the zone's own Equals. The merged lists and the mapped
            // flag play no part.
            if (DiscreteReadOnlyMemoryZones.Count != other.DiscreteReadOnlyMemoryZones.Count) return false;

            for (int i = 0; i < _discreteMemoryZones.Count; i++)
            {
                var thisReadOnlyMemoryZone  = _discreteMemoryZones[i];
                var otherReadOnlyMemoryZone = other.DiscreteReadOnlyMemoryZones[i];
                if (!thisReadOnlyMemoryZone.Equals(otherReadOnlyMemoryZone))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance through this overload.
            if (obj.GetType() != GetType()) return false;
            return Equals((MemoryZoneCollection<T>)obj);
        }

        /// <summary>
        /// An argument that is not a MemoryZoneCollection&lt;T&gt; becomes null here and yields
        /// false.
        /// </summary>
        public bool ContentEquals(IReadOnlyMemoryZoneCollection<T> other) => ContentEquals(other as MemoryZoneCollection<T>);
        public bool ContentEquals(MemoryZoneCollection<T> other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            if (DiscreteReadOnlyMemoryZones.Count != other.DiscreteReadOnlyMemoryZones.Count) return false;

            for (int i = 0; i < _discreteMemoryZones.Count; i++)
            {
                // The zones on both sides are cast to MemoryZone<T>, so any other
                // MemoryZoneBase<T> subclass makes the cast throw InvalidCastException.
                var thisReadOnlyMemoryZone  = (MemoryZone<T>)_discreteMemoryZones[i];
                var otherReadOnlyMemoryZone = (MemoryZone<T>)other.DiscreteReadOnlyMemoryZones[i];
                if (!thisReadOnlyMemoryZone.ContentEquals(otherReadOnlyMemoryZone))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares items in order across the discrete zones with one running array index. E.g.
        /// zones of 2 and 3 items are matched against other[0..1] and then other[2..4]. This
        /// overload does not map the collection.
        /// </summary>
        public bool ContentEquals(T[] other)
        {
            if (other is null) return false;
            if (TotalCount != other.Length) return false;

            var index = 0;
            for (int i = 0; i < _discreteMemoryZones.Count; i++)
            {
                var thisReadOnlyMemoryZone = _discreteMemoryZones[i];
                for (int thisAdjacentsIndex = 0; thisAdjacentsIndex < thisReadOnlyMemoryZone.Count; thisAdjacentsIndex++, index++)
                {
                    if (index >= other.Length) throw new InvalidOperationException("Unrecoverable Error: index j can not be outside bound!");
                    var tarrget         = other[index];
                    var targetable = thisReadOnlyMemoryZone[thisAdjacentsIndex];
                    // EqualityComparer<T>.Default uses IEquatable<T> when T implements it, which
                    // avoids boxing for such structs.
                    if (!EqualityComparer<T>.Default.Equals(tarrget, targetable))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the zones' hash codes in order, matching the zone-by-zone Equals.
                var hash = 0;
                if (_discreteMemoryZones != null)
                {
                    foreach (var zone in _discreteMemoryZones)
                    {
                        hash = (hash * 397) ^ (zone?.GetHashCode() ?? 0);
                    }
                }
                // TotalCount and TotalCapacity are folded into the hash after the zones.
                hash = (hash * 397) ^ TotalCount;
                hash = (hash * 397) ^ TotalCapacity;
                return hash;
            }
        }

        private bool HasSameDiscreteMemoryZone(IMemoryZoneCollection<T> destination)
        {
            using (IEnumerator<IMemoryZone<T>> sourceEnumerator = destination.DiscreteMemoryZones.GetEnumerator())
            {
                foreach (MemoryZoneBase<T> thisSubZone in _discreteMemoryZones)
                {
                    sourceEnumerator.MoveNext();
                    if (thisSubZone.IndexRange.CompareTo(sourceEnumerator.Current.IndexRange) != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Pairs merged zones by position and requires each pair to have the same Count. E.g.
        /// source zones of 4 and 6 into destination zones of 6 and 4 throw at the first pair.
        /// </summary>
        private int CopyManyToMany(IMemoryZoneCollection<T> destination)
        {
            if (destination == null) throw new InvalidOperationException("Destination can not be null and should have been checked before calling this method");
            if (_adjacentsMemoryZones.Count != destination.AdjacentsMemoryZones.Count)
            {
                throw new NotSupportedException("Source and destination count must be equals in this implementation");
            }

            int totalCount = 0;

            for (int i = 0; i < _adjacentsMemoryZones.Count; i++)
            {
                var thisSubZone = _adjacentsMemoryZones[i];
                var thatSubZone = destination.AdjacentsMemoryZones[i];
                if (thisSubZone.Count != thatSubZone.Count)
                {
                    throw new NotSupportedException("Source and destination count must be equals in this implementation");
                }

                totalCount += thisSubZone.CopyTo(thatSubZone);
            }

            return totalCount;
        }

        /// <summary>
        /// Writes each merged zone into a sub-zone of the destination at the running offset. E.g.
        /// merged zones of 4 and 6 go to destination items 0-3 and 4-9. The offset advances by what
        /// each copy reports.
        /// </summary>
        private int CopyToOneContiguousZone(IMemoryZone<T> destination)
        {
            if (destination == null) throw new InvalidOperationException("Destination can not be null and should have been checked before calling this method");
            int totalCopied = 0;
            int offsetAccumulated = 0;
            foreach (var homogenousSubZones in _adjacentsMemoryZones)
            {
                var convertedToSingleContRange = destination.CreateSubMemoryZone(offsetAccumulated, homogenousSubZones.Count);
                var adjacentsCopied     = homogenousSubZones.CopyTo(convertedToSingleContRange);
                totalCopied    += adjacentsCopied;
                offsetAccumulated += adjacentsCopied;
            }

            return totalCopied;
        }

        /// <summary>
        /// Pairs discrete zones by position through the destination's enumerator, so the
        /// destination's zone order decides where each source zone lands.
        /// </summary>
        private int CopyAllDiscreteMemoryZones(IMemoryZoneCollection<T> destination)
        {
            if (_discreteMemoryZones.Count != destination.DiscreteMemoryZones.Count)
                throw new InvalidOperationException("Source and Destination should have the same quantity od MemoryZones");

            if (destination == null) throw new InvalidOperationException("Destination can not be null and should have been checked before calling this method");

            int totalCopied = 0;
            using (var enumerator = destination.DiscreteMemoryZones.GetEnumerator())
            {
                foreach (var item in _discreteMemoryZones)
                {
                    enumerator.MoveNext();
                    totalCopied += item.CopyTo(enumerator.Current);
                    
                }
                
            }
            return totalCopied;
        }


        /// <summary>
        /// Fills the merged zones one after the other from source; a source shorter than the
        /// collection fills the first items only, and a source longer than it copies nothing.
        /// Returns the count of items copied. Callers map the collection first.
        /// </summary>
        private int CopyFromSequentially(IReadOnlyMemoryZone<T> source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (source.Count > TotalCount) return 0;

            int copied = 0;
            foreach (var zone in _adjacentsMemoryZones)
            {
                // Each zone takes what is left, up to its own Count. With zones of 4 and 6 and a
                // 7-item source, the first zone gets 4 and the second gets 3 in its first items;
                // the remaining count then reaches 0 and the loop stops.
                var count = System.Math.Min(zone.Count, source.Count - copied);
                if (count <= 0) break;

                // The source slice starts at the running copied count, and copied advances by what
                // the zone copy reports.
                copied += zone.CreateSubMemoryZone(0, count).CopyFrom(source.CreateReadOnlySubMemoryZone(copied, count));
            }

            return copied;
        }

        /// <summary>
        /// Same as the zone overload for raw bytes: sourceCount bytes are taken as whole items.
        /// </summary>
        private int CopyFromSequentially(byte[] source, int sourceOffset, int sourceCount)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (sourceOffset < 0 || sourceCount < 0 || source.Length - sourceOffset < sourceCount)
                throw new ArgumentOutOfRangeException(nameof(sourceCount), "Source offset and count are outside the source.");
            // The byte count must split evenly into items: with a 4-byte T, 12 bytes are 3 items,
            // while 10 bytes throw.
            if (sourceCount % SizeOfItem != 0)
                throw new ArgumentException("Source byte count is not a whole number of items.", nameof(sourceCount));
            if (sourceCount > TotalCountInBytes) return 0;

            int copied = 0;
            int sourceItems = sourceCount / SizeOfItem;
            foreach (var zone in _adjacentsMemoryZones)
            {
                var count = System.Math.Min(zone.Count, sourceItems - copied);
                if (count <= 0) break;

                // Each zone reads from sourceOffset plus the items already copied times
                // SizeOfItem. E.g. with offset 8, 4-byte items and 3 items copied, the next read
                // starts at byte 20. Here copied advances by the requested count.
                zone.CreateSubMemoryZone(0, count).CopyFrom(source, sourceOffset + copied * SizeOfItem, count * SizeOfItem);
                copied += count;
            }

            return copied;
        }
    }
}
