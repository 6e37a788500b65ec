/*
 * A descriptor type with no fields.
 */
namespace ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Descriptors
{
  public class LayoutFullViewDescriptor
  {
  }
}
