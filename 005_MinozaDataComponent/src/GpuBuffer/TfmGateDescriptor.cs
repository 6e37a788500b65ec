/*
 * Describes one TFM gate: its fixed identifier, whether it is enabled, and its index and depth
 * ranges.
 */
namespace Minoza.DataComponent.GpuBuffer
{
   public class TfmGateDescriptor : ICloneable<TfmGateDescriptor>
   {
      public TfmGateId GateId { get; }
      public bool IsEnabled { get; protected set; }
      public int IndexStart { get; protected set; }
      public int IndexEnd { get; protected set; }
      public int DepthStart { get; protected set; }
      public int DepthEnd { get; protected set; }

      public TfmGateDescriptor ( TfmGateId gateId )
      {
         GateId = gateId;
      }

      /// <summary>
      /// GateId is get-only, so it passes through the constructor, while the remaining values are
      /// copied through the object initializer.
      /// </summary>
      public TfmGateDescriptor Clone ()
      {
         return new TfmGateDescriptor( GateId )
         {
            IsEnabled = IsEnabled,
            IndexStart = IndexStart,
            IndexEnd = IndexEnd,
            DepthStart = DepthStart,
            DepthEnd = DepthEnd
         };
      }

      /// <summary>
      /// Prints the ranges as start..end, for example Index=0..63, Depth=10..200.
      /// </summary>
      public override string ToString ()
      {
         return $"[{nameof( TfmGateDescriptor )}] {nameof( GateId )}={GateId}, {nameof( IsEnabled )}={IsEnabled}, Index={IndexStart}..{IndexEnd}, Depth={DepthStart}..{DepthEnd}";
      }
   }
}
