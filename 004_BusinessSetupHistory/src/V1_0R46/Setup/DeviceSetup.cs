/*
 * Gathers what one device contributes to a setup: its conventional, phased array and full matrix
 * capture technology settings, its list of context groups, its mechanical setup and its outputs.
 * Equality hands each part to that part's own Equals, and context groups must appear in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R46.Setup.Conventional;
using BusinessSetupHistory.V1_0R46.Setup.Outputs;
using BusinessSetupHistory.V1_0R46.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        /// <summary>
        /// Equality calls OutputSetup.Equals directly, so this field has to stay non-null for
        /// comparisons to run.
        /// </summary>
        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(DeviceSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals lets the technology and mechanical parts be null on both
            // sides. The context groups use SequenceEqual, so order and count matter.
            return Equals(ConventionalTechnology, other.ConventionalTechnology) &&
                   Equals(PhasedArrayTechnology, other.PhasedArrayTechnology)
                   && Equals(FullMatrixCaptureTechnology, other.FullMatrixCaptureTechnology) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                   Equals(MechanicalSetup, other.MechanicalSetup) &&
                   OutputSetup.Equals(other.OutputSetup);
        }

        public override bool Equals(object other)
        {
            var p = other as DeviceSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal devices on equal hash codes even though nested settings
            // compare doubles approximately.
            return 0;
        }
    }
}
