/*
 * Selects the data a scan view shows. ShowAllcontext and NoGate both equal int.MaxValue, and
 * GateId starts at NoGate.
 */
namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors
{
  public class LayoutScanDataDescriptor
  {
    public const int ShowAllcontext = int.MaxValue;

    public const int NoGate = int.MaxValue;

    public int PatchId;

    public int GroupId;

    public int ContextId;

    public DataType DataType;

    public bool UseCurrentGroup;

    public bool IsMultiGroup;

    public int GateId = NoGate;
  }
}
