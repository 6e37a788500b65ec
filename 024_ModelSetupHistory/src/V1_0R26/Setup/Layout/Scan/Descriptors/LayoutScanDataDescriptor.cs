/*
 * Selects the data a scan view shows through patch, group, context and gate IDs, a data type and
 * group flags. Both markers equal int.MaxValue, so they can't be told apart by value. GateId
 * starts at NoGate, while ContextId starts at 0.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutScanDataDescriptor
  {
    public const int ShowAllcontext = int.MaxValue;
    public const int NoGate = int.MaxValue;

    public int PatchId;

    public int GroupId;

    public int ContextId;

    public int GateId = NoGate;

    public DataType DataType;

    public bool UseCurrentGroup;

    public bool IsMultiGroup;
  }
}
