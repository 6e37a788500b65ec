namespace Minoza.Model.Display
{
    /// <summary>
    /// How the A-scan signal is drawn: hollow or filled, in one color or two.
    /// </summary>
    public enum SignalAppearanceType
    {
        Hollow,
        Fill,
        Hollow2Colors,
        Fill2Colors,
    }
}
