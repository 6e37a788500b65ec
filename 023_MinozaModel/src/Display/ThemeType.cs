namespace Minoza.Model.Display
{
    /// <summary>
    /// Display themes, chosen through IApplicationDisplaySettings.Theme.
    /// </summary>
    public enum ThemeType
    {
        Indoor,
        Outdoor,
    }
}
