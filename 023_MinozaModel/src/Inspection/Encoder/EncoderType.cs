namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// The hardware behind an encoder: none (time based), clock/direction, quadrature A/B, a
    /// clicker or an absolute encoder. The members are those of the business setup, in the same
    /// order.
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
