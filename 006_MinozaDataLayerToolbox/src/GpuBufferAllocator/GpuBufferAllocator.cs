/*
 * Keeps a fixed pool of GpuBufferData sets, all allocated up front for every group and bunch size,
 * and hands them out from a concurrent queue. Acquire dequeues a set and stamps it with its owner.
 * GpuBufferData.Recycle calls Release, which checks that the set belongs to this pool and is not
 * already queued before requeuing it. The pool list never changes after construction, so MaxCount
 * stays fixed and UsedCount follows the queue length.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DataComponent.GpuBuffer;
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.GpuBufferAllocator
{
    public class GpuBufferAllocator : IGpuBufferAllocator
    {
        /// <summary>
        /// Every set this pool allocated, used for membership checks and for listing owners.
        /// </summary>
        private readonly List<GpuBufferData> _everything;
        private readonly ConcurrentQueue<GpuBufferData> _available;

        public int MaxCount => _everything.Count;
        public int AvailableCount => _available.Count;
        public int UsedCount => MaxCount - AvailableCount;

        public int CycleMaxCountInBunch { get; private set; }

        /// <summary>
        /// Builds bufferCount sets, each with buffers for every group; a count of 0 leaves an empty
        /// pool where Acquire always returns null.
        /// </summary>
        public GpuBufferAllocator(IReadOnlyList<Group> groups, int bufferCount, int cycleCountInBunch)
        {
            CycleMaxCountInBunch = cycleCountInBunch;
            _everything = new List<GpuBufferData>();
            for (int i = 0; i < bufferCount; i++)
            {
                _everything.Add(AllocateOneBuffer(groups, cycleCountInBunch));
            }

            _available = new ConcurrentQueue<GpuBufferData>(_everything);
        }

        /// <summary>
        /// Lists the owner of each set currently handed out, in allocation order, and skips idle
        /// ones.
        /// </summary>
        public List<string> CurrentBuffersOwners()
        {
            List<string> returnedVal = new List<string>();
            foreach (var buffData in _everything)
            {
                if (buffData.IsValid())
                {
                    returnedVal.Add(buffData.Owner);
                }
            }

            return returnedVal;
        }

        public IGpuBufferData Acquire(string owner)
        {
            // On an empty pool TryDequeue leaves item null, so Acquire returns null instead of
            // waiting or growing the pool.
            _available.TryDequeue(out GpuBufferData item);

            // PutIntoUse throws unless the set's owner is still its creator name, that is, unless
            // the set is idle.
            item?.PutIntoUse(owner);
            return item;
        }

        public void Release(IGpuBufferData tfmBuffer)
        {
            // Matches by reference, so a null set or a set from another allocator is rejected.
            var sameBuffer = _everything.Find(item => tfmBuffer == item);
            if (sameBuffer == null)
            {
                throw new InvalidOperationException("This buffer doesn't belong to this allocator");
            }

            // Scanning the queued sets makes a second release of the same set throw instead of
            // queueing it twice, which would let two callers acquire it.
            foreach (var bufferInQueue in _available)
            {
                if (tfmBuffer == bufferInQueue)
                {
                    throw new InvalidOperationException("This buffer is not actually in use");
                }
            }

            // Ownership goes back to the allocator's type name before the buffer is queued, because
            // once queued another thread can acquire it; IsValid is false until that Acquire.
            sameBuffer?.Acquire(nameof(GpuBufferAllocator));
            _available.Enqueue(sameBuffer);
        }

        private GpuBufferData AllocateOneBuffer(IReadOnlyList<Group> groups, int cycleCountInBunch)
        {
            // The set's position arrays get cycleCountInBunch entries, one per cycle in a bunch.
            GpuBufferData returnedVal = new GpuBufferData(this, cycleCountInBunch);
            // Each group adds exactly one entry to every list, so index i in any list belongs to
            // groups[i]. For example, 100 points per column, 50 columns and 4 cycles give an end
            // view of 5000 amplitudes with 50 statuses, top views of 200 amplitudes and 200
            // statuses, and a side view of 400 amplitudes.
            foreach (var group in groups)
            {
                returnedVal.TfmEndBuffer
                           .Add(AllocateOneTfmBuffer(group.TfmPointCountPerColumn * group.TfmColumnCount,
                                                     group.TfmColumnCount));
                returnedVal.TfmTopBuffer
                           .Add(AllocateOneTfmBuffer(group.TfmColumnCount * cycleCountInBunch,
                                                     group.TfmColumnCount * cycleCountInBunch));
                returnedVal.TfmSideBuffer
                           .Add(AllocateOneTfmBuffer(group.TfmPointCountPerColumn * cycleCountInBunch));

                returnedVal.TfmTopGateBuffers
                           .Add(new List<TfmBuffer>()
                                {
                                    AllocateOneTfmBuffer(group.TfmColumnCount * cycleCountInBunch,
                                                         group.TfmColumnCount * cycleCountInBunch),
                                });
                returnedVal.TfmSideGateBuffers
                           .Add(new List<TfmBuffer>()
                                {
                                    AllocateOneTfmBuffer(group.TfmPointCountPerColumn * cycleCountInBunch),
                                });
                returnedVal.TfmAscanBuffer
                           .Add(AllocateOneTfmBuffer(group.TfmPointCountPerColumn));

                // Each B-scan buffer holds the A-scan points of every cycle, with one scan and one
                // index position per cycle; the merged copy gets no position arrays.
                returnedVal.BscanBuffer
                           .Add(AllocateOneBscanBuffer(group.AscanPointCount * cycleCountInBunch,
                                                       cycleCountInBunch));
                returnedVal.BscanMerged
                           .Add(AllocateOneBscanBuffer(group.AscanPointCount * cycleCountInBunch));
                // The S-scan holds one amplitude run and one status per A-scan, and each C-scan
                // view holds one byte per A-scan per cycle.
                returnedVal.SscanBuffer
                           .Add(AllocateOneAscanBuffer(group.AscanPointCount * group.AscanCount, group.AscanCount));

                returnedVal.CscanBufferView1
                           .Add(AllocateOneCscanBuffer(group.AscanCount * cycleCountInBunch));
                returnedVal.CscanBufferView2
                           .Add(AllocateOneCscanBuffer(group.AscanCount * cycleCountInBunch));
                // One clear-request slot per group, starting as None, kept aligned with the
                // buffer lists.
                returnedVal.ClearRequest.Add(GpuDataType.None);
            }

            return returnedVal;
        }

        private static TfmBuffer AllocateOneTfmBuffer(int amplitudeCount, int statusCount)
        {
            TfmBuffer returnedVal = new TfmBuffer();
            returnedVal.Amplitudes = new float[amplitudeCount];
            returnedVal.Status = new byte[statusCount];
            return returnedVal;
        }

        /// <summary>
        /// Leaves Status unset, for views that carry amplitudes only.
        /// </summary>
        private static TfmBuffer AllocateOneTfmBuffer(int amplitudeCount)
        {
            TfmBuffer returnedVal = new TfmBuffer();
            returnedVal.Amplitudes = new float[amplitudeCount];
            return returnedVal;
        }

        private static AscanBuffer AllocateOneBscanBuffer(int amplitudeCount, int positionCount = 0)
        {
            AscanBuffer returnedVal = new AscanBuffer();
            returnedVal.Amplitudes = new short[amplitudeCount];
            // A zero positionCount leaves both position arrays null.
            returnedVal.Positions_ScanAxis = positionCount == 0 ? null : new long[positionCount];
            returnedVal.Positions_IndexAxis = positionCount == 0 ? null : new long[positionCount];
            return returnedVal;
        }

        private static AscanBuffer AllocateOneAscanBuffer(int amplitudeCount, int statusCount)
        {
            AscanBuffer returnedVal = new AscanBuffer();
            returnedVal.Amplitudes = new short[amplitudeCount];
            returnedVal.Status = new byte[statusCount];
            return returnedVal;
        }

        private static CscanBuffer AllocateOneCscanBuffer(int size)
        {
            CscanBuffer returnedVal = new CscanBuffer();
            returnedVal.Amplitudes = new byte[size];
            returnedVal.Status = new byte[size];
            return returnedVal;
        }
    }
}
