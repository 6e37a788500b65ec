namespace BusinessSetupHistory.V1_0R36
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R35 to V1_0R36, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
