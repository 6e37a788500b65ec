#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    /// <summary>
    /// Custom is 0, so an unset field of this type reads as Custom, not Conventional.
    /// </summary>
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        Sectorial,
        Compound,
        TotalFocusingMethod
    }
}
