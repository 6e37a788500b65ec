namespace Minoza.Model.Probe
{
    /// <summary>
    /// Identifies a probe or a wedge in the probe catalogs.
    /// </summary>
    public readonly struct ProbeKey
    {
    }

    /// <summary>
    /// Distinguishes probe keys from wedge keys in one collection.
    /// </summary>
    public enum ProbeKeyType
    {
        Probe,
        Wedge
    }

    /// <summary>
    /// Serial names that map to the reserved probe constants; Context takes the contact model name.
    /// </summary>
    public static class ReservedSerialNumbers
    {
        public const string Context = ProbeConstants.ContactModel;
        public const string Water = ProbeConstants.WaterModel;
        public const string Default = ProbeConstants.DefaultSerie;
        public const string Unknown = ProbeConstants.DefaultModel;
    }
}
