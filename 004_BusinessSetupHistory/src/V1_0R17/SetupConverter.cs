namespace BusinessSetupHistory.V1_0R17
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R16 to V1_0R17, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
