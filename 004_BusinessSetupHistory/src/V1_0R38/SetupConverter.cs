namespace BusinessSetupHistory.V1_0R38
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R37 to V1_0R38, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
