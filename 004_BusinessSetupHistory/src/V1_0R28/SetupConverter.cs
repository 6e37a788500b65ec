namespace BusinessSetupHistory.V1_0R28
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R27 to V1_0R28, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
