/*
 * Gathers a whole device configuration with deep equality and a checked deep copy. It holds
 * hardware information, groups, alarms, digital inputs and the two technology setups. Equals
 * compares each part in turn through its own Equals, with the alarm and digital input lists
 * matched in order. DirectClone clones every part, then compares the copy with the original and
 * throws if they differ. Clone exposes DirectClone through ICloneable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class DeviceSetup: IEquatable<DeviceSetup>, ICloneable
    {
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        public GroupsSetup GroupSetups = new GroupsSetup();

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        #region IEquatable<DeviceSetup> Members
        public bool Equals(DeviceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Only HardwareInformation goes through the null-tolerant static Equals, which matches
            // its null-keeping clone; the other members must be non-null on this side.
            if (!Equals(HardwareInformation, other.HardwareInformation)) return false;
            if (!GroupSetups.Equals(other.GroupSetups)) return false;
            if (!Alarms.SequenceEqual(other.Alarms)) return false;
            if (!DigitalInputs.SequenceEqual(other.DigitalInputs)) return false;
            if (!ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup)) return false;
            if (!PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup)) return false;

            return true;
        }
        #endregion
        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, which stays consistent with Equals.
            return 0;
        }

        public DeviceSetup DirectClone()
        {
            DeviceSetup clone = new DeviceSetup
            {
                HardwareInformation = HardwareInformation?.Clone(),
                GroupSetups = GroupSetups.Clone(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone()
            };
            // If any part's Clone drops or changes a field that Equals reads, this check throws
            // InvalidOperationException instead of returning a copy that differs from the
            // original.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }
            return clone;
        }

        public object Clone()
        {
            return DirectClone();
        }
    }
}
