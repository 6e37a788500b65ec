/*
 * Gathers a device's conventional, phased-array and full-matrix-capture technology setups with its
 * context groups and outputs, and compares two devices over all five.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;

namespace Minoza.BusinessCore.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        #region Internal Variables

        /// <summary>
        /// Every field starts with a fresh instance, so a new device holds no null parts.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public OutputSetup OutputSetup = new OutputSetup();

        #endregion

        #region IEquatable<DeviceSetup> methods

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

            // The three technologies go through static Equals and tolerate null. The context
            // groups must match in count and order. OutputSetup is called on this side, so it must
            // not be null here.
            return Equals(ConventionalTechnology, other.ConventionalTechnology) &&
                   Equals(PhasedArrayTechnology, other.PhasedArrayTechnology) &&
                   Equals(FullMatrixCaptureTechnology, other.FullMatrixCaptureTechnology) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                   OutputSetup.Equals(other.OutputSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal devices on equal hashes.
            return 0;
        }
        #endregion
    }
}
