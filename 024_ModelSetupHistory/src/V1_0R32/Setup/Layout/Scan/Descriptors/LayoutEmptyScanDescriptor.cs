/*
 * Minimal descriptor for an empty scan, carrying only its scan ID and name.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
   using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

   public class LayoutEmptyScanDescriptor 
   {
      public int       ScanID;
      public string    Name;
   }
}
