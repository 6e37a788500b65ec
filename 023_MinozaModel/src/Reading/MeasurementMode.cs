/*
 * Lists the measurement modes that IReadingService.GetReadingTypes accepts. Members have implicit
 * values counting from 0 in declaration order, so inserting or reordering them shifts those
 * values.
 */
namespace Minoza.Model.Reading
{
    /// <summary>
    /// Measurement mode.
    /// </summary>
    public enum MeasurementMode
    {
        TOFD,
        PhasedArrayTOFD,
        InternationalTOFD,
        Corrosion,
        Composite1,
        Composite2,
        Composite3,
        CScanAnalysis,
        ManualWeld,
        AutomatedWeld,
        Immersion,
        AmericanWeldingSociety,
        TFMAmplitude,
        TFMSizing,
        TFM,
        PhasedArray,
    }
}
