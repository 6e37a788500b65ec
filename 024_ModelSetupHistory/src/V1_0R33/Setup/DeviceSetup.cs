/*
 * Aggregates a device's full setup, from hardware information and group setups to alarms, digital
 * inputs and the two technology setups, and gives it deep equality and a checked deep copy. Equals
 * compares each part through that part's own Equals, and the two lists element by element in
 * order. DirectClone clones every part, compares the result with the source and throws when they
 * differ, so a part whose Clone drops a field fails at clone time. ICloneable.Clone forwards to
 * DirectClone.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class DeviceSetup : System.IEquatable<DeviceSetup>, System.ICloneable
    {
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        #region IEquatable Interface

        public bool Equals(DeviceSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // The two-argument Equals here is the static object.Equals, so a null
                // HardwareInformation on both sides matches.
                if (!Equals(HardwareInformation, other.HardwareInformation))
                {
                    return false;
                }
                else if (!GroupSetups.Equals(other.GroupSetups))
                {
                    return false;
                }
                else if (!Alarms.SequenceEqual(other.Alarms))
                {
                    // SequenceEqual uses AlarmSetup's IEquatable Equals for each element, so the
                    // same alarms in another order count as unequal.
                    return false;
                }
                else if (!DigitalInputs.SequenceEqual(other.DigitalInputs))
                {
                    return false;
                }
                else if (!ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup))
                {
                    return false;
                }
                else if (!PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals, which compares mutable parts.
            return 0;
        }
        #endregion

        #region ObjectClone

        public DeviceSetup DirectClone()
        {
            // Only HardwareInformation tolerates null here; the other parts are cloned directly
            // and must be non-null.
            var clone = new DeviceSetup()
            {
                HardwareInformation = HardwareInformation?.Clone(),
                GroupSetups = GroupSetups.Clone(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone()
            };

            // If this fails, we need to fix the bug in the Clone.
            if (!Equals(clone))
            {
                // Thrown when any part's Clone produces something that its Equals rejects.
                throw new System.InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }

        /// <summary>
        /// ICloneable entry point that returns the same checked copy as DirectClone, typed as
        /// object.
        /// </summary>
        public object Clone()
        {
            return DirectClone();
        }
        #endregion
    }
}
