namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// Counting direction of an encoder. Normal is 0, as in the business setup.
    /// </summary>
    public enum Polarity
    {
        Normal = 0,
        Inverse = 1
    }
}
