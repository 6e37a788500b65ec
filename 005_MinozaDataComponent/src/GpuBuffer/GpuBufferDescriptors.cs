/*
 * Describes the PA and TFM layouts and the per-bunch cycle limit for GPU buffers. Clone is
 * shallow, so the copy shares the same descriptor lists.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent.GpuBuffer
{
   public class GpuBufferDescriptors : ICloneable<GpuBufferDescriptors>
   {
      public IReadOnlyList<PaDescriptor> PaDescriptors { get; set; }
      public IReadOnlyList<TfmDescriptor> TfmDescriptors { get; set; }
      public long CycleMaxCountInBunch { get; set; }
      public GpuBufferDescriptors Clone ()
      {
         return MemberwiseClone() as GpuBufferDescriptors;
      }
   }
}
