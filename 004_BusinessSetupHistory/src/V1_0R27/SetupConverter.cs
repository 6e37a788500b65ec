namespace BusinessSetupHistory.V1_0R27
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R26 to V1_0R27, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
