/*
 * Groups one device's hardware identity, acquisition groups, alarms, digital inputs and the
 * conventional and phased-array technology setups, and compares or deep-copies them as a unit.
 * Equals checks the members in a fixed order and stops at the first mismatch, and alarms and
 * digital inputs must match in count and order. Clone copies each member through its own Clone and
 * checks the result with Equals before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>, ICloneable
    {
        /// <summary>
        /// Compared with the static object.Equals, so a null on both sides counts as equal here,
        /// and Clone keeps a null value null through ?.
        /// </summary>
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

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

            if (!Equals(HardwareInformation, other.HardwareInformation))
            {
                return false;
            }

            if (!GroupSetups.Equals(other.GroupSetups))
            {
                return false;
            }

            if (!Alarms.SequenceEqual(other.Alarms))
            {
                return false;
            }

            if (!DigitalInputs.SequenceEqual(other.DigitalInputs))
            {
                return false;
            }

            if (!ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup))
            {
                return false;
            }

            if (!PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        /// <summary>
        /// A constant hash agrees with Equals for any pair of instances, at the cost of putting
        /// every instance in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public object Clone()
        {
            var clone = new DeviceSetup
            {
                HardwareInformation = HardwareInformation?.Clone(),
                GroupSetups = GroupSetups.Clone(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone()
            };

            // Acts as a self-check: if any nested Clone or Equals drops a member, the difference
            // surfaces as an InvalidOperationException rather than as a silently different copy.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
