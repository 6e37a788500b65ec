using Minoza.BusinessCore.Setup.Calibration;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    /// <summary>
    /// The DGS values shared by all the contexts of a group: the reference reflector, the delta Vt
    /// and the registration level.
    /// </summary>
    internal class DGSGroupInfo : IDGSGroupInfo
    {
        public DGSGroupInfo(DistanceGainSizingReflectorType reflectorType, double reflectorDiameter, double deltaVt, double registrationLevel)
        {
            ReflectorType = reflectorType;
            ReflectorDiameter = reflectorDiameter;
            DeltaVt = deltaVt;
            RegistrationLevel = registrationLevel;
        }

        public DistanceGainSizingReflectorType ReflectorType { get; }

        public double ReflectorDiameter { get; }

        public double DeltaVt { get; set; }

        public double RegistrationLevel { get; }

        /// <summary>
        /// Writes the group values the setup keeps (delta Vt) into the given setup.
        /// </summary>
        public void ExtractSetup(DistanceGainSizingGroupSetup setup)
        {
            setup.DeltaVt = DeltaVt;
        }

        public void ApplySetup(DistanceGainSizingGroupSetup setup)
        {
            DeltaVt = setup.DeltaVt;
        }
    }
}
