namespace Minoza.Model.Inspection
{
    /// <summary>
    /// The inspection axis an encoder is assigned to. Scan is 0, as in the business setup.
    /// </summary>
    public enum EncoderAxis
    {
        Scan,
        Index
    }
}
