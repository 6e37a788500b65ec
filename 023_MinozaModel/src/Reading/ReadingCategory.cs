/*
 * Names the categories readings fall under, from gate and cursor measurements to corrosion,
 * immersion and ultrasound settings.
 */
namespace Minoza.Model.Reading
{
    /// <summary>
    /// Reading category.
    /// </summary>
    public enum ReadingCategory
    {
        Gate,
        Positioning,
        Cursor,
        Sizing,
        Code,
        Envelope,
        Composite,
        Corrosion,
        Immersion,
        UltrasoundSettings
    }
}
