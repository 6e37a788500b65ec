/*
 * Read-only description of one PA group's GPU data: amplitude range, context and point counts,
 * group identifiers, view counts and the data types it may carry. Setters are protected, so only
 * derived types assign values. Clone is a shallow memberwise copy.
 */
using System;

namespace Minoza.DataComponent.GpuBuffer
{
   public class PaDescriptor : ICloneable<PaDescriptor>
   {
      public short Amplitude16Min { get; protected set; }
      public short Amplitude16Max { get; protected set; }
      public int ContextsQuantity { get; protected set; }
      public int PointsQuantity { get; protected set; }
      public uint CurrentContextId { get; protected set; }
      public uint GroupIndex { get; protected set; }
      public uint ModelGroupId { get; protected set; }
      public int MergedBscanContextIdMin { get; protected set; }
      public int MergedBscanContextIdMax { get; protected set; }
      /// <summary>
      /// Each CanHave flag tests one bit of AllowedDataMask. For example, a mask of
      /// AscanData|CscanData makes CanHaveAscan and CanHaveCscan true and the other three false.
      /// </summary>
      public bool CanHaveAscan => AllowedDataMask.HasFlag( GpuDataType.AscanData );
      public bool CanHaveBscan => AllowedDataMask.HasFlag( GpuDataType.BscanData );
      public bool CanHaveBscanMerged => AllowedDataMask.HasFlag( GpuDataType.BscanMerged );
      public bool CanHaveCscan => AllowedDataMask.HasFlag( GpuDataType.CscanData );
      public bool CanHaveSscan => AllowedDataMask.HasFlag( GpuDataType.SscanData );
      public GpuDataType AllowedDataMask { get; protected set; }
      public int CscanViewCount { get; protected set; }
      public int BscanViewCount { get; protected set; }
      public PositionDimension PositionDimension { get; protected set; }
      public PaDescriptor Clone () => MemberwiseClone() as PaDescriptor;
   }
}
