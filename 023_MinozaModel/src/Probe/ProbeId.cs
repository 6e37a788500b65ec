namespace Minoza.Model.Probe
{
    /// <summary>
    /// Identifies a probe of a probe assembly: the connector type and identifier of the assembly,
    /// and whether it is the pulser (or the receiver) of the assembly.
    /// </summary>
    public sealed class ProbeId
    {
        public ProbeId(ConnectorType connectorType, int id, bool isPulserProbe)
        {
            ConnectorType = connectorType;
            Id = id;
            IsPulserProbe = isPulserProbe;
        }

        public ConnectorType ConnectorType { get; }

        /// <summary>
        /// The identifier of the probe assembly (its connector).
        /// </summary>
        public int Id { get; }

        public bool IsPulserProbe { get; }
    }
}
