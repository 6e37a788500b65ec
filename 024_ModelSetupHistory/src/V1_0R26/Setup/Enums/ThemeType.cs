/*
 * Indoor (0) or Outdoor (1) display theme.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Enums
{
    public enum ThemeType

    {

        Indoor = 0,

        Outdoor = 1,
    }
}
