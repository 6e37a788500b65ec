/*
 * Aggregates the device configuration: hardware identity, groups, alarms, digital inputs, and the
 * conventional and phased-array technology setups. Equality checks these in turn and stops at the
 * first mismatch. DirectClone deep-copies each part and then verifies the copy with Equals, so any
 * part whose Clone drops a field that its Equals compares makes cloning throw. ICloneable.Clone
 * forwards to DirectClone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class DeviceSetup: IEquatable<DeviceSetup>, ICloneable
    {
        /// <summary>
        /// Device items: Module, modes, config files, calibration.
        /// </summary>
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        /// <summary>
        /// Group setups: reading, gates, TCG, DAC/TVG, CM, 0 degree phase shift, square cursors positions etc.
        /// </summary>
        public GroupsSetup GroupSetups = new GroupsSetup();

        /// <summary>
        /// Alarms.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// DIs.
        /// </summary>
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        /// <summary>
        /// Conventional Technology related setup.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        /// <summary>
        /// Phased Array Technology related setup.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        #region Equality

        public bool Equals(DeviceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Only HardwareInformation goes through null-tolerant static Equals. The other members
            // are dereferenced directly, so they must be non-null on this instance.
            if (!Equals(HardwareInformation, other.HardwareInformation)) return false;
            if (!GroupSetups.Equals(other.GroupSetups)) return false;
            // SequenceEqual uses each element's Equals, so order matters: the same alarms in a
            // different order are unequal.
            if (!Alarms.SequenceEqual(other.Alarms)) return false;
            if (!DigitalInputs.SequenceEqual(other.DigitalInputs)) return false;
            if (!ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup)) return false;
            if (!PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup)) return false;

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, so hash-based lookups depend entirely on Equals.
            return 0;
        }

        #endregion

        #region Cloner

        public DeviceSetup DirectClone()
        {
            var cloneDeviceSetup = new DeviceSetup()
            {
                HardwareInformation = HardwareInformation?.Clone(), 
                GroupSetups = GroupSetups.Clone(), 
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone()
            };

            if (!Equals(cloneDeviceSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return cloneDeviceSetup;
        }

        public object Clone()
        {
            return DirectClone();
        }

        #endregion
    }
}
