/*
 * Kinds of probe. Custom is listed first, so it has underlying value 0 and is the enum's default.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public enum ProbeType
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
