using System;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Stateless helpers functions related to the creation of the Data Programming Object.
    /// </summary>
    class DataProgrammingUtils 
    {
        /// <summary>
        /// Clones the template probe obect to give an modifiable, unique instance of it.
        /// </summary>
        /// <param name="builderFactory"> The WEDGE <see cref="IConventionalEquipmentBuilderFactory"/></param>
        /// <param name="probe"> The probe that we wish to clone</param>
        /// <returns>A cloned <see cref="ConventionalProbe"/> object.</returns>
        public static ConventionalProbe CloneProbe(IConventionalEquipmentBuilderFactory builderFactory, IConventionalProbe probe)
        {
            // Both arguments are checked before use, so a null throws ArgumentNullException
            // instead of failing inside a builder.
            if (builderFactory == null)
            {
                throw new ArgumentNullException("builderFactory");
            }

            if (probe == null)
            {
                throw new ArgumentNullException("probe");
            }

            // This is an exact, case-sensitive match on the wedge model. A probe without a wedge
            // throws NullReferenceException here.
            if(probe.Wedge.Model == "Contact")
            {
                var probeBuilder = builderFactory.CreateContactProbeBuilder();
                probeBuilder.Initialize(probe);
                return probeBuilder.BuildResult();
            }

            // Every wedge model other than "Contact" is cloned through the dual probe builder.
            var probeBuilderIC = builderFactory.CreateDualProbeBuilder(true);
            probeBuilderIC.Initialize(probe);
            return probeBuilderIC.BuildResult();
        }

        /// <summary>
        /// Clones the template probe obect to give an modifiable, unique instance of it.
        /// </summary>
        /// <param name="builderFactory"> The Phased array <see cref="PhasedArrayEquipmentBuilderFactory"/></param>
        /// <param name="probe"> The probe that we wish to clone</param>
        /// <returns>A cloned <see cref="PhasedArrayProbe"/> object.</returns>
        public static PhasedArrayProbe CloneProbe(PhasedArrayEquipmentBuilderFactory builderFactory, IPhasedArrayProbe probe)
        {
            if (builderFactory == null)
            {
                throw new ArgumentNullException("builderFactory");
            }

            if (probe == null)
            {
                throw new ArgumentNullException("probe");
            }

            PhasedArrayProbeBuilder probeBuilder;
            // All listed probe types share the builder chosen by configuration type. Contact uses
            // its own builder.
            switch(probe.ProbeType)
            {
                case ProbeType.Custom:
                case ProbeType.IntegratedWedge:
                case ProbeType.AngleBeam1:
                case ProbeType.AngleBeam2:            
                case ProbeType.Immersion1:
                case ProbeType.Immersion2:
                case ProbeType.Immersion3:
                case ProbeType.Dual: 
                case ProbeType.SpotWeld:
                    probeBuilder = builderFactory.CreateProbeBuilder(probe.ProbeConfigurationType, true);
                    probeBuilder.Initialize(probe, false);
                    return probeBuilder.BuildResult();

                case ProbeType.Contact:                
                    PhasedArrayContactProbeBuilder contactProbeBuilder = builderFactory.CreateContactProbeBuilder();
                    contactProbeBuilder.Initialize(probe, false);
                    return contactProbeBuilder.BuildResult();

                default:
                    // Any other ProbeType throws, including values added to the enum later.
                    throw new ArgumentOutOfRangeException();                
            }
        }
    }
}
