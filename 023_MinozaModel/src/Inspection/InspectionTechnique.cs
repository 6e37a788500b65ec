namespace Minoza.Model.Inspection
{
    /// <summary>
    /// Total focusing method technique: one probe sending and receiving, or two probes in tandem.
    /// </summary>
    public enum InspectionTechnique
    {
        PulseEcho = 0,
        Tandem = 1
    }
}
