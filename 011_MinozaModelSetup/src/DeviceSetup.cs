/*
 * Aggregates a device's whole setup: hardware information, groups, alarms, digital inputs and the
 * conventional and phased-array technology setups. Equals walks these parts in turn and stops at
 * the first difference. DirectClone deep-copies each part through its own Clone, then checks the
 * copy against the original with Equals; Clone forwards to it for ICloneable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>, ICloneable
    {
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        public GroupsSetup GroupSetups = new GroupsSetup();

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        public bool Equals(DeviceSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals returns true when both sides are null and false when only
            // one is, matching the null-preserving copy of HardwareInformation in DirectClone.
            if(!Equals(HardwareInformation, other.HardwareInformation))
            {
                return false;
            }

            if(!GroupSetups.Equals(other.GroupSetups))
            {
                return false;
            }

            // SequenceEqual compares alarms and inputs position by position, so the same items in
            // another order are unequal.
            if(!Alarms.SequenceEqual(other.Alarms))
            {
                return false;
            }

            if(!DigitalInputs.SequenceEqual(other.DigitalInputs))
            {
                return false;
            }

            if(!ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup))
            {
                return false;
            }

            if(!PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal setups hashing alike while every field stays mutable;
            // all instances fall into one hash bucket.
            return 0;
        }

        public DeviceSetup DirectClone()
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

            // This self-check catches any part whose Clone leaves out a field that its Equals
            // compares. Callers then get an InvalidOperationException instead of a silently
            // different copy.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }

        /// <summary>
        /// Satisfies the Icloneable interface.
        /// </summary>
        public object Clone()
        {
            return DirectClone();
        }
    }
}
