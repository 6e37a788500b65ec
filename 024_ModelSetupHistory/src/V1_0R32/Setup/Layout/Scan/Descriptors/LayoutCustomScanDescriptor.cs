namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
   using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

   /// <summary>
   /// Custom scan view with an option to show readings.
   /// </summary>
   public class LayoutCustomScanDescriptor 
   {
      public bool ShowReadings;

      // scan ID gives information about created layout item scan
      public int    ScanID;
      public string Name;
   }
}
