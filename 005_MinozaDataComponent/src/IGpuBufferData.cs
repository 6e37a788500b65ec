/*
 * Declares the contract for a GPU data bunch that has an owner. The owner is taken with Acquire,
 * checked with IsValid and released with Recycle. The bunch also carries a settable header,
 * transducer descriptors and a data source mode. Consumers read its per-view buffer lists: end,
 * top, side, gate, A-scan, B-scan, S-scan and two C-scan views. It keeps a list of data types to
 * clear. It also holds raw and filtered scan-axis and index-axis position arrays. The arrays are
 * get-only, and each pair comes with its own settable count.
 */
namespace Minoza.DataComponent
{
    using System.Collections.Generic;
    using Minoza.DataComponent.GpuBuffer;

    public interface IGpuBufferData
    {
        #region Properties
        string Owner { get; }
        #endregion
        
        #region Method
        string Acquire(string newOwner);
        bool IsValid();
        void Recycle();
        #endregion

        #region GPU Data Management
        IGpuBufferHeader BufferHeader { get; set; }
        IReadOnlyList<TfmDescriptor> TfmDescriptors { get; set; }
        IReadOnlyList<PaDescriptor> PaDescriptors { get; set; }
        DataSourceMode DataSourceMode { get; set; }

        // All possible data types that can be requested by the Consumer
        IReadOnlyList<TfmBuffer> TfmEndBuffer { get; }
        IReadOnlyList<TfmBuffer> TfmTopBuffer { get; }
        IReadOnlyList<TfmBuffer> TfmSideBuffer { get; }
        IReadOnlyList<IReadOnlyList<TfmBuffer>> TfmTopGateBuffers { get; }
        IReadOnlyList<IReadOnlyList<TfmBuffer>> TfmSideGateBuffers { get; }
        IReadOnlyList<TfmBuffer> TfmAscanBuffer { get; }
        IReadOnlyList<AscanBuffer> BscanBuffer { get; }
        IReadOnlyList<AscanBuffer> BscanMerged { get; }
        IReadOnlyList<AscanBuffer> SscanBuffer { get; }
        IReadOnlyList<CscanBuffer> CscanBufferView1 { get; }
        IReadOnlyList<CscanBuffer> CscanBufferView2 { get; }

        // All data to be cleared
        IList<GpuDataType> ClearRequest { get; }
        #endregion

        #region Eliased Scan Position
        long[] Positions_ScanAxis { get; }
        long[] Positions_IndexAxis { get; }
        int Positions_Count { get; set; }
        long[] Filtered_Positions_ScanAxis { get; }
        long[] Filtered_Positions_IndexAxis { get; }
        int Filtered_Positions_Count { get; set; }
        #endregion
    }
}
