/*
 * Two orientations: vertical is zero and horizontal is one, set explicitly.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Enums
{
    public enum OrientationType

    {

        Vertical = 0,

        Horizontal = 1,
    }
}
