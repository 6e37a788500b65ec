/*
 * Wraps a SingleElementConnectorSetup, starting with a fresh one, and passes equality, hashing and
 * copying on to that object.
 */
namespace ModelSetupHistory.V1_0R25.Setup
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
         
         // Resolves to the static object.Equals. Two nulls or the same instance match and one null
         // fails; otherwise the connector's own Equals(object) decides.
         return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
      }

      public override bool Equals(object other)
      {
         return Equals(other as ConventionalTechnologySetup);
      }

      public override int GetHashCode()
      {
         return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
      }

      public ConventionalTechnologySetup Clone()
      {
         // Clone needs a non-null connector, since that connector's Clone is called directly.
         return new ConventionalTechnologySetup
         {
            SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
         };
      }

      public SingleElementConnectorSetup  SingleElementConnectorSetup = new SingleElementConnectorSetup();
   }
}
