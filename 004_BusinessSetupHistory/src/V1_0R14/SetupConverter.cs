namespace BusinessSetupHistory.V1_0R14
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R13 to V1_0R14, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
