

/*
 * Classifies formation types. Three types count as linear, and only LinearAtZero supports skew
 * angles of 0 and 180. Any other value returns false from both methods.
 */
namespace Minoza.Model.UltrasoundTechnology
{
    public static class FormationTypeExtensions
    {
        public static bool IsLinear(this FormationType type)
        {
            return type == FormationType.Linear
                || type == FormationType.LinearAtZero
                || type == FormationType.CouplingCheck;
        }

        public static bool IsSupportingSkewAngle0And180(this FormationType type)
        {
            return type == FormationType.LinearAtZero;
        }
    }
}
