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

        public DistanceGainSizingReflectorType ReflectorType { get; private set; }

        public double ReflectorDiameter { get; private set; }

        public double DeltaVt { get; set; }

        public double RegistrationLevel { get; private set; }

        /// <summary>
        /// Writes the group values the setup keeps (delta Vt, reflector, registration level) into
        /// the given setup.
        /// </summary>
        public void ExtractSetup(DistanceGainSizingGroupSetup setup)
        {
            setup.DeltaVt = DeltaVt;
            setup.ReflectorType = (Setup.Enums.DistanceGainSizingReflectorType)ReflectorType;
            setup.ReflectorDiameter = ReflectorDiameter;
            setup.RegistrationLevel = RegistrationLevel;
        }

        public void ApplySetup(DistanceGainSizingGroupSetup setup)
        {
            DeltaVt = setup.DeltaVt;
            ReflectorType = (DistanceGainSizingReflectorType)setup.ReflectorType;
            ReflectorDiameter = setup.ReflectorDiameter;
            RegistrationLevel = setup.RegistrationLevel;
        }
    }
}
