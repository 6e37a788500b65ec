namespace ModelSetupHistory.V1_0R29
{
    /// <summary>
    /// Upgrades a V1_0R28 setup to V1_0R29. This step only adds or drops fields, and turns R28's
    /// properties back into fields of the same names, so the reflection copy (properties included)
    /// does all of it and no conversion method is needed.
    /// </summary>
    internal static class SetupConverter
    {
    }
}
