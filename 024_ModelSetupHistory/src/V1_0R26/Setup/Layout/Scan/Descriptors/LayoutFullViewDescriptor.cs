/*
 * Declares a class with no fields or members.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutFullViewDescriptor
  {
  }
}
