/*
 * Colors offered for the A-scan grid through IDisplaySettings.AscanGridColor.
 */
namespace Minoza.Model.Display.Colors
{
    public enum AscanGridColorType
    {
        Blue,
        Green,
        Red,
        Yellow,
        Black,
    }
}
