namespace BusinessSetupHistory.V1_0R41
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R40 to V1_0R41, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
