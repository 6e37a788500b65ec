/*
 * Describes one TFM group's column and row layout, its identifiers and its gate list, with a fixed
 * amplitude range of 0 to 0xFFFF.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.GpuBuffer
{
   public class TfmDescriptor : ICloneable<TfmDescriptor>
   {
      public ushort AmplitudeMin => 0;
      public ushort AmplitudeMax => 0xFFFF;
      public int ColumnsQuantity { get; protected set; }
      public int RowsQuantity { get; protected set; }
      public uint CurrentColumnId { get; protected set; }
      public uint GroupIndex { get; protected set; }
      public uint ModelGroupId { get; protected set; }
      public IReadOnlyList<TfmGateDescriptor> Gates { get; protected set; }

      /// <summary>
      /// Deep copy: each gate is cloned into a new list, so edits to the copy's gates do not reach
      /// the source. A null Gates makes Select throw here. The amplitude bounds are computed, so
      /// there is nothing to copy for them.
      /// </summary>
      public TfmDescriptor Clone ()
      {
         return new TfmDescriptor
         {
            ColumnsQuantity = this.ColumnsQuantity,
            RowsQuantity = this.RowsQuantity,
            CurrentColumnId = this.CurrentColumnId,
            GroupIndex = this.GroupIndex,
            ModelGroupId = this.ModelGroupId,
            Gates = new List<TfmGateDescriptor>( Gates.Select( g => g.Clone() ) )
         };
      }
   }
}
