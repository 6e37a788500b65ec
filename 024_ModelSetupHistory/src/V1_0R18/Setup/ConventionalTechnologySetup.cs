/*
 * Wraps one SingleElementConnectorSetup, which starts as a new instance, and defines equality,
 * hashing and copying entirely through it.
 */
namespace ModelSetupHistory.V1_0R18.Setup
{
  public class ConventionalTechnologySetup 
  {
    public bool Equals(ConventionalTechnologySetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Static object.Equals returns true when both connectors are null and false when only one
      // is; otherwise the connector's own Equals decides.
      return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalTechnologySetup);
    }

    public override int GetHashCode()
    {
      return SingleElementConnectorSetup?.GetHashCode() ?? 0;
    }

    #region Members
    public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
    #endregion
    #region Clone
    public ConventionalTechnologySetup Clone()
    {
      return new ConventionalTechnologySetup
      {
        SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
      };
    }
    #endregion
  }
}
