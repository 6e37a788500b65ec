using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;

namespace Minoza.RAWCycleDataFile.RawCycleFile.MemoryCube
{
    /// <summary>
    /// One contiguous block of a cache: Width scan cells from StartX on, each holding Height index
    /// cells of Depth values.
    /// </summary>
    internal sealed class MemoryCube<T> : IReadOnlyMemoryCube<T> where T : unmanaged
    {
        public MemoryCube(ReadOnlyMemory<T> memory, long startX, long height, long depth)
        {
            Memory = memory;
            StartX = startX;
            Height = height;
            Depth = depth;
            Width = memory.Length / (height * depth);
        }

        public ReadOnlyMemory<T> Memory { get; }
        public long StartX { get; }
        public long Width { get; }
        public long Height { get; }
        public long Depth { get; }

        /// <summary>
        /// x counts from the start of the whole cache, so it must lie in StartX..StartX+Width-1.
        /// </summary>
        public T this[long x, long y, long z] => Memory.Span[(int)(((x - StartX) * Height + y) * Depth + z)];

        internal static IReadOnlyList<IReadOnlyMemoryCube<T>> FromCache(Cache<T> cache)
        {
            var cubes = new List<IReadOnlyMemoryCube<T>>();
            if (cache == null)
                return cubes;

            long startX = 0;
            foreach (ReadOnlyMemory<T> segment in cache.ReadOnlySequence)
            {
                var cube = new MemoryCube<T>(segment, startX, cache.Height, cache.Depth);
                cubes.Add(cube);
                startX += cube.Width;
            }
            return cubes;
        }
    }

    /// <summary>
    /// Read-only views of the cached data of an NdeFile, one cube per contiguous block. The caches
    /// are looked up on each call, since they are only built once data is read or written.
    /// </summary>
    internal sealed class MemoryCubeAccessor : IMemoryCubeAccessor
    {
        private readonly DomainAscanData _domainAscanData;
        private readonly ApplicationAScanData _applicationAScanData;
        private readonly DomainStatus _domainStatus;
        private readonly int _groupCount;

        public MemoryCubeAccessor(DomainAscanData domainAscanData, ApplicationAScanData applicationAScanData, DomainStatus domainStatus, int groupCount)
        {
            _domainAscanData = domainAscanData;
            _applicationAScanData = applicationAScanData;
            _domainStatus = domainStatus;
            _groupCount = groupCount;
        }

        public IReadOnlyList<IReadOnlyMemoryCube<short>> GetAscanAmplitude16ReadOnlyMemory(int groupId)
        {
            return MemoryCube<short>.FromCache(GroupCache(_domainAscanData.DataCaches, groupId));
        }

        /// <summary>
        /// The A-scan records of every group are kept in one cache, so each group gets all of it.
        /// </summary>
        public IReadOnlyList<IReadOnlyMemoryCube<RawAScan>> GetAscanDataReadOnlyMemory(int groupId)
        {
            RequireGroup(groupId);
            return MemoryCube<RawAScan>.FromCache(_applicationAScanData.DataCache);
        }

        /// <summary>
        /// C-scans are not cached for this accessor.
        /// </summary>
        public IReadOnlyList<IReadOnlyMemoryCube<RawCScan>> GetCscanReadOnlyMemory(int groupId)
        {
            RequireGroup(groupId);
            return new List<IReadOnlyMemoryCube<RawCScan>>();
        }

        public IReadOnlyList<IReadOnlyMemoryCube<byte>> GetDomainStatusReadOnlyMemory(int groupId)
        {
            return MemoryCube<byte>.FromCache(GroupCache(_domainStatus.GetPaCaches(), groupId));
        }

        private Cache<T> GroupCache<T>(IReadOnlyList<Cache<T>> caches, int groupId) where T : unmanaged
        {
            RequireGroup(groupId);
            return caches != null && groupId < caches.Count ? caches[groupId] : null;
        }

        private void RequireGroup(int groupId)
        {
            if (groupId < 0 || groupId >= _groupCount)
                throw new ArgumentOutOfRangeException(nameof(groupId), $"Group {groupId} is not one of the {_groupCount} groups of the file");
        }
    }
}
