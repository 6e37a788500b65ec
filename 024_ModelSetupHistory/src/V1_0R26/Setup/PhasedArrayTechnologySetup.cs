/*
 * Pairs a single-element and a multi-element connector setup, and compares and copies them as one
 * unit.
 */
namespace ModelSetupHistory.V1_0R26.Setup
{
  public class PhasedArrayTechnologySetup
  {
    public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
    public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

    public bool Equals(PhasedArrayTechnologySetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The static object.Equals returns true when both sides are null and false when only one is;
      // otherwise it calls the connector type's own Equals.
      return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
        Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
    }

    public override bool Equals(object other) { return Equals(other as PhasedArrayTechnologySetup); }
    public override int GetHashCode() { return base.GetHashCode(); }

    /// <summary>
    /// Both connector fields must be non-null here, because Clone is called on each of them
    /// directly.
    /// </summary>
    public PhasedArrayTechnologySetup Clone() => new PhasedArrayTechnologySetup
    {
      SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
      MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
    };
  }
}
