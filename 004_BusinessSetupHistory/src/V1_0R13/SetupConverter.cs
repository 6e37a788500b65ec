namespace BusinessSetupHistory.V1_0R13
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R12 to V1_0R13, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
