/*
 * Application states. Unknown is -1 and the rest run from 0 to 3, so a default of 0 is Acquisition
 * rather than Unknown.
 */
namespace Minoza.Model
{
    public enum State
    {
        Unknown = -1,
        Acquisition = 0,
        Calibration = 1,
        Setup = 2,
        Analysis = 3,
    }
}
