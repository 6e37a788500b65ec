namespace BusinessSetupHistory.V1_0R20
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R19 to V1_0R20, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
