/*
 * Aggregates a device's conventional, phased array and full matrix capture technology setups, its
 * context groups and its output setup. Two devices are compared by delegating to each part's own
 * Equals, in that order, stopping at the first mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R48.Setup.Conventional;
using BusinessSetupHistory.V1_0R48.Setup.Outputs;
using BusinessSetupHistory.V1_0R48.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        #region Constructors and Destructor

        /// <summary>
        /// Equals dereferences OutputSetup and ContextGroupSetups directly, so these must not be
        /// set to null after construction.
        /// </summary>
        public DeviceSetup()
        {
            PhasedArrayTechnology = new PhasedArrayTechnologySetup();
            ConventionalTechnology = new ConventionalTechnologySetup();
            FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
            ContextGroupSetups = new List<ContextGroupSetup>();
            OutputSetup = new OutputSetup();
        }

        #endregion

        #region Public methods

        public bool Equals(DeviceSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // object.Equals on the three technology setups tolerates nulls, while
            // OutputSetup.Equals is called directly on this instance's member. Context groups must
            // match pairwise in the same order.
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

        /// <summary>
        /// Returns the same value for every device, so the hash never contradicts Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion

        #region Members
        public ConventionalTechnologySetup ConventionalTechnology;
        public PhasedArrayTechnologySetup PhasedArrayTechnology;
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology;
        public List<ContextGroupSetup> ContextGroupSetups;
        public OutputSetup OutputSetup;
        #endregion
    }
}
