/*
 * Describes one probe assembly by a connector identifier, receiver and centering flags, and a leg
 * count, with field-by-field equality and copying.
 */
namespace ModelSetupHistory.V1_0R26.Setup
{
  public class ProbeAssemblySetup
  {
    public int ConnectorIdentifier;
    public bool ProbeAssemblyHasReceiver;
    public bool ProbeAssemblyIsCentered;
    public int LegCount;

    public bool Equals(ProbeAssemblySetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // All four fields must match. SingleElementConnectorSetup reaches this method through
      // Equals(object) when it compares its lists element by element.
      return ConnectorIdentifier == other.ConnectorIdentifier &&
        ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
        ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered && LegCount == other.LegCount;
    }

    public override bool Equals(object other) { return Equals(other as ProbeAssemblySetup); }
    public override int GetHashCode() { return base.GetHashCode(); }

    /// <summary>
    /// Every field is an int or a bool, so the copy shares nothing with the source.
    /// </summary>
    public ProbeAssemblySetup Clone() =>
      new ProbeAssemblySetup
      {
        ConnectorIdentifier = ConnectorIdentifier,
        ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
        ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
        LegCount = LegCount
      };
  }
}
