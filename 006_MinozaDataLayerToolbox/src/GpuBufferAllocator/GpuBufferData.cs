/*
 * Holds one pooled set of per-group TFM, A-scan, B-scan, S-scan and C-scan buffers plus position
 * arrays, and tracks who holds it through an owner string. An owner equal to the creating
 * allocator's type name marks the set as idle. The allocator calls PutIntoUse on an idle set when
 * handing it out, holders can pass it on through Acquire, and Recycle resets sizes and counts
 * before returning the set through the allocator's Release. The interface exposes the lists
 * read-only, while the internal fields let the allocator fill them.
 */
using System.Collections.Generic;
using System.Threading;
using Minoza.DataComponent;
using Minoza.DataComponent.GpuBuffer;

namespace Minoza.DataLayerToolbox.GpuBufferAllocator
{
    public class GpuBufferData : IGpuBufferData
    {
        /// <summary>
        /// Read and swapped only through Interlocked, so threads see whole, current values.
        /// </summary>
        private string _owner;
        /// <summary>
        /// Type name of the allocator that built the set; the set counts as idle while _owner
        /// equals it.
        /// </summary>
        private readonly string _creator;
        private readonly IGpuBufferAllocator _allocator;

        /// <summary>
        /// Each list holds one entry per group, added by the allocator in group order.
        /// </summary>
        internal readonly List<TfmBuffer> TfmEndBuffer;
        internal readonly List<TfmBuffer> TfmTopBuffer;
        internal readonly List<TfmBuffer> TfmSideBuffer;
        internal readonly List<List<TfmBuffer>> TfmTopGateBuffers;
        internal readonly List<List<TfmBuffer>> TfmSideGateBuffers;
        internal readonly List<TfmBuffer> TfmAscanBuffer;

        internal readonly List<AscanBuffer> BscanBuffer;
        internal readonly List<AscanBuffer> BscanMerged;
        internal readonly List<AscanBuffer> SscanBuffer;

        internal readonly List<CscanBuffer> CscanBufferView1;
        internal readonly List<CscanBuffer> CscanBufferView2;
        /// <summary>
        /// Exposed as a writable IList so holders can set a request per group; Recycle puts each
        /// one back to None.
        /// </summary>
        internal readonly List<GpuDataType> ClearRequest;

        /// <summary>
        /// Sized by axisMaxCount, the bunch's cycle count; Positions_Count and
        /// Filtered_Positions_Count say how many leading entries hold data.
        /// </summary>
        internal readonly long[] Positions_ScanAxis;
        internal readonly long[] Positions_IndexAxis;

        internal readonly long[] Filtered_Positions_ScanAxis;

        internal readonly long[] Filtered_Positions_IndexAxis;

        IReadOnlyList<TfmBuffer> IGpuBufferData.TfmEndBuffer => TfmEndBuffer;
        IReadOnlyList<TfmBuffer> IGpuBufferData.TfmTopBuffer => TfmTopBuffer;
        IReadOnlyList<TfmBuffer> IGpuBufferData.TfmSideBuffer => TfmSideBuffer;
        IReadOnlyList<IReadOnlyList<TfmBuffer>> IGpuBufferData.TfmTopGateBuffers => TfmTopGateBuffers;
        IReadOnlyList<IReadOnlyList<TfmBuffer>> IGpuBufferData.TfmSideGateBuffers => TfmSideGateBuffers;
        IReadOnlyList<TfmBuffer> IGpuBufferData.TfmAscanBuffer => TfmAscanBuffer;
        IReadOnlyList<AscanBuffer> IGpuBufferData.BscanBuffer => BscanBuffer;
        IReadOnlyList<AscanBuffer> IGpuBufferData.BscanMerged => BscanMerged;
        IReadOnlyList<AscanBuffer> IGpuBufferData.SscanBuffer => SscanBuffer;

        IReadOnlyList<CscanBuffer> IGpuBufferData.CscanBufferView1 => CscanBufferView1;
        IReadOnlyList<CscanBuffer> IGpuBufferData.CscanBufferView2 => CscanBufferView2;
        IList<GpuDataType> IGpuBufferData.ClearRequest => ClearRequest;

        long[] IGpuBufferData.Positions_ScanAxis => Positions_ScanAxis;
        long[] IGpuBufferData.Positions_IndexAxis => Positions_IndexAxis;

        long[] IGpuBufferData.Filtered_Positions_ScanAxis => Filtered_Positions_ScanAxis;
        long[] IGpuBufferData.Filtered_Positions_IndexAxis => Filtered_Positions_IndexAxis;

        /// <summary>
        /// CompareExchange with null as both value and comparand only writes null over null, so it
        /// never changes _owner and works as an atomic, fenced read.
        /// </summary>
        public string Owner => Interlocked.CompareExchange(ref _owner, null, null);
        public int Positions_Count { get; set; }
        public int Filtered_Positions_Count { get; set; }
        public IGpuBufferHeader BufferHeader { get; set; }
        public IReadOnlyList<TfmDescriptor> TfmDescriptors { get; set; }
        public IReadOnlyList<PaDescriptor> PaDescriptors { get; set; }
        public DataSourceMode DataSourceMode { get; set; }

        internal GpuBufferData(IGpuBufferAllocator alloc, int axisMaxCount)
        {
            _creator = alloc.GetType().Name;
            _owner = _creator;
            _allocator = alloc;

            TfmEndBuffer = new List<TfmBuffer>();
            TfmTopBuffer = new List<TfmBuffer>();
            TfmSideBuffer = new List<TfmBuffer>();
            TfmTopGateBuffers = new List<List<TfmBuffer>>();
            TfmSideGateBuffers = new List<List<TfmBuffer>>();
            TfmAscanBuffer = new List<TfmBuffer>();

            BscanBuffer = new List<AscanBuffer>();
            BscanMerged = new List<AscanBuffer>();
            SscanBuffer = new List<AscanBuffer>();

            CscanBufferView1 = new List<CscanBuffer>();
            CscanBufferView2 = new List<CscanBuffer>();
            ClearRequest = new List<GpuDataType>();

            Positions_ScanAxis = new long[axisMaxCount];
            Positions_IndexAxis = new long[axisMaxCount];
            Filtered_Positions_ScanAxis = new long[axisMaxCount];
            Filtered_Positions_IndexAxis = new long[axisMaxCount];
        }

        /// <summary>
        /// True while the set is held by anyone other than its creator, meaning it has been handed
        /// out; false while it sits idle in the pool.
        /// </summary>
        public bool IsValid()
        {
            return Owner != _creator;
        }

        /// <summary>
        /// Resets every buffer's Height along with the B-scan and set-level counts so the next
        /// holder starts empty, then hands the set back to the allocator. Release runs last so no
        /// other thread can acquire the set while it is still being reset.
        /// </summary>
        public void Recycle()
        {
            DataSourceMode = DataSourceMode.Unknown;

            foreach (var tfmBuffer in TfmEndBuffer)
            {
                tfmBuffer.Height = 0;
            }

            foreach (var tfmBuffer in TfmTopBuffer)
            {
                tfmBuffer.Height = 0;
            }

            foreach (var tfmBuffer in TfmSideBuffer)
            {
                tfmBuffer.Height = 0;
            }

            foreach (var tfmBuffers in TfmTopGateBuffers)
            {
                foreach (var buff in tfmBuffers)
                {
                    buff.Height = 0;
                }
            }

            foreach (var tfmBuffers in TfmSideGateBuffers)
            {
                foreach (var buff in tfmBuffers)
                {
                    buff.Height = 0;
                }
            }

            foreach (var tfmBuffer in TfmAscanBuffer)
            {
                tfmBuffer.Height = 0;
            }

            foreach (var buffer in BscanBuffer)
            {
                // The used part of each index-axis array is zeroed before its count is reset,
                // because Fill needs the old count; a count of 3 clears entries 0 to 2.
                Fill(buffer.Positions_IndexAxis, buffer.Positions_Count, 0);

                buffer.Height = 0;
                buffer.Positions_Count = 0;
            }

            foreach (var buffer in BscanMerged)
            {
                buffer.Height = 0;
            }

            foreach (var buffer in SscanBuffer)
            {
                buffer.Height = 0;
            }

            foreach (var buffer in CscanBufferView1)
            {
                buffer.Height = 0;
            }

            foreach (var buffer in CscanBufferView2)
            {
                buffer.Height = 0;
            }

            for (int i = 0; i < ClearRequest.Count; i++)
            {
                ClearRequest[i] = GpuDataType.None;
            }

            // Same order as above: the used index-axis entries are zeroed first, then the counts
            // are reset.
            Fill(Positions_IndexAxis, Positions_Count, 0);
            Fill(Filtered_Positions_IndexAxis, Filtered_Positions_Count, 0);
            Positions_Count = 0;
            Filtered_Positions_Count = 0;


            TfmDescriptors = null;
            PaDescriptors = null;
            // Release throws if the set is not from this allocator or is already queued, and by
            // then the reset above has already run.
            _allocator.Release(this);
        }

        /// <summary>
        /// Writes value into the first count slots; a count beyond the array length throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static void Fill<T>(T[] array, int count, T value = default)
        {
            for (int i = 0; i < count; i++)
            {
                array[i] = value;
            }
        }

        /// <summary>
        /// Passes a held set to a new owner and returns the previous owner; an idle set throws. The
        /// allocator's Release also goes through here to set the idle owner name.
        /// </summary>
        public string Acquire(string newOwner)
        {
            if (!IsValid())
            {
                throw new System.InvalidOperationException("This buffer has been recycled.  " +
                                                           "You can not acquired a recycled buffer");
            }

            return Interlocked.Exchange(ref _owner, newOwner);
        }

        /// <summary>
        /// Called by the allocator's Acquire on an idle set to mark it handed out; a set that is
        /// already held throws.
        /// </summary>
        internal string PutIntoUse(string newOwner)
        {
            if (IsValid())
            {
                throw new System.InvalidOperationException("This buffer has not been recycled.  " +
                                                           "It is not available for reuse yet");
            }

            return Interlocked.Exchange(ref _owner, newOwner);
        }
    }
}
