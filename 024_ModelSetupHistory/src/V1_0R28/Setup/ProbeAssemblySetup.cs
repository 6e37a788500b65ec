/*
 * Settings for one probe assembly on a connector: an identifier, receiver and centering flags and
 * a leg count, compared on all four and copied field by field. The connector setups compare lists
 * of these with SequenceEqual, which goes through the Equals(object) override here and so reaches
 * the typed comparison.
 */
namespace ModelSetupHistory.V1_0R28.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier { get; set; }
        public bool ProbeAssemblyHasReceiver { get; set; }
        public bool ProbeAssemblyIsCentered { get; set; }
        public int LegCount { get; set; }

        /// <inheritdoc />
        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // All four fields must match; for example, the same connector and leg count with a
            // different centering flag makes two assemblies unequal.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                   LegCount == other.LegCount;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///     Clone the <see cref="ProbeAssemblySetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public ProbeAssemblySetup Clone()
        {
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }
}
