namespace Minoza.Model.Filter
{
    /// <summary>
    /// Kind of filter on the signal; None is 0, as in the business setup.
    /// </summary>
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass,
        Notch
    }
}
