/*
 * Names the phased-array probe kinds, from custom and integrated wedge to dual and spot weld.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum PhasedArrayProbeType
    {
        Custom,
        IntegratedWedge,
        AngleBeam1,
        AngleBeam2,
        Contact,
        Immersion1,
        Immersion2,
        Immersion3,
        Dual,
        SpotWeld
    }
}
