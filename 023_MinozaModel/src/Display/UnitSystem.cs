namespace Minoza.Model.Display
{
    /// <summary>
    /// Metric or imperial units, chosen through the display settings' unit system properties.
    /// </summary>
    public enum UnitSystem
    {
        Metric,
        Imperial,
    }
}
