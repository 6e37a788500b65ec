/*
 * Line drawing style: Solid at 0 or Dashed at 1.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Enums
{
    public enum LineStyle

    {

        Solid = 0,

        Dashed = 1,
    }
}
