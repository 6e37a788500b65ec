namespace BusinessSetupHistory.V1_0R22
{
    /// <summary>
    /// Nothing moves or is renamed from V1_0R21 to V1_0R22, so the reflection copy does all of it.
    /// </summary>
    static class SetupConverter
    {
    }
}
