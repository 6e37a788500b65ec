namespace BusinessSetupHistory.V1_0R26
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R25 to V1_0R26, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
