/*
 * Phased-array probe kinds with fixed integer values; Custom is zero and so is the default.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public enum ProbeType
    {
        Custom = 0,
        IntegratedWedge = 1,
        AngleBeam1 = 2,
        AngleBeam2 = 3,
        Contact = 4,
        Immersion1 = 5,
        Immersion2 = 6,
        Immersion3 = 7,
        Dual = 8,
        SpotWeld = 9
    }
}
