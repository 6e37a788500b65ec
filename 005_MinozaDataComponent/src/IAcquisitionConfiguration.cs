namespace Minoza.DataComponent
{
   /// <summary>
   /// External configuration of the acquisition system.
   /// </summary>
   public interface IAcquisitionConfiguration
   {
      /// <summary>
      /// Pace source and rate can be changed, while MaxThroughput reflects the hardware limit.
      /// </summary>
      PaceSource PaceSource { get; set; }

      double Rate { get; set; }
      uint MaxThroughput { get; }

      event RateChangedHandler RateChanged;
   }
}
