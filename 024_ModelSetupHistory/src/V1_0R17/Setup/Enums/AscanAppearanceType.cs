/*
 * Lists A-scan appearance choices, whose members take implicit values 0 to 3.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum AscanAppearanceType
    {
        Hollow,
        Fill,
        Hollow2Colors,
        Fill2Colors,
    }
}
