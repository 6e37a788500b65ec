/*
 * Group-level distance-gain sizing settings: the reflector type and diameter, DeltaVt and the
 * registration level.
 */
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    public interface IDGSGroupInfo
    {
        DistanceGainSizingReflectorType ReflectorType { get; }
        double ReflectorDiameter { get; }
        double DeltaVt { get; }
        double RegistrationLevel { get; }
    }
}
