/*
 * Gathers a device's context groups, its three technology setups and its output setup, and
 * compares them by value. Equals delegates to each part's own equality and compares the context
 * groups in list order.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R47.Setup.Conventional;
using BusinessSetupHistory.V1_0R47.Setup.Outputs;
using BusinessSetupHistory.V1_0R47.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Class that contains a device context setup
    /// </summary>
    public class DeviceSetup: System.IEquatable<DeviceSetup>
    {     
        /// <summary>
        /// <para></para>
        /// Context group setup
        /// 
        ///     Up to 4 group context setup including defined contexts. <para></para>
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        public OutputSetup OutputSetup = new OutputSetup();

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

            // The technology setups go through the static object.Equals, so two nulls match.
            // OutputSetup calls the instance method, so this side's OutputSetup must not be null.
            // Reordering ContextGroupSetups makes the devices unequal.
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
        /// Every instance hashes to 0. This agrees with Equals in all cases but puts all devices in
        /// one bucket of a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
