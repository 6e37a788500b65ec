namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// The hardware behind an encoder: none (time based), clock/direction, quadrature A/B or a
    /// clicker. The first four members are those of the business setup; Absolute follows them.
    /// </summary>
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker,
        Absolute
    }
}
