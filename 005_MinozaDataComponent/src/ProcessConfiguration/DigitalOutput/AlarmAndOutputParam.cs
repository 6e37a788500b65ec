namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Minoza.DataComponent.IoDevice;
    using Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput;
    using Minoza.DataComponent.ProcessConfiguration.Shared;
    using Minoza.DataComponent.RawData;

    /// <summary>
    /// Parameters of the alarm and output process.
    /// </summary>
    public class AlarmAndOutputParam : IDescriptable, ICloneable<AlarmAndOutputParam>
    {
        /// <summary>
        /// <inheritdoc cref="Enable"/>
        /// </summary>
        internal SharedProperty<bool> SharedEnable;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmAndOutputParam"/> class.
        /// </summary>
        /// <param name="id">The alarm identifier.</param>
        public AlarmAndOutputParam(AlarmId id)
        {
            // Defaults are enabled, one hit to raise, 100 ms hold and no delay; these sit inside
            // the ranges Validate accepts.
            AlarmId = id;
            // The enable flag is kept in a SharedProperty so it can be read and written under its
            // lock.
            SharedEnable = new SharedProperty<bool>(true);
            CountToRaise = 1;
            HoldTime = TimeSpan.FromMilliseconds(100);
            Delay = TimeSpan.Zero;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the alarm should be enabled.
        /// </summary>
        public bool Enable
        {
            get
            {
                // Enable reads false when GroupsInUse is null or empty, even after being set to
                // true.
                return SharedEnable.Value && GroupsInUse != null && GroupsInUse?.Length != 0;
            }

            set
            {
                SharedEnable.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the alarm identifier.
        /// </summary>
        public AlarmId AlarmId { get; set; }

        /// <summary>
        /// Gets or sets the list of all the groups used by the alarm.
        /// </summary>
        public int[] GroupsInUse { get; set; }

        /// <summary>
        /// Gets or sets the first condition to evaluate.
        /// </summary>
        public Condition FirstCondition { get; set; }

        /// <summary>
        /// Gets or sets the operator used between the first and the second condition.
        /// </summary>
        public AlarmOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the second condition to evaluate.
        /// </summary>
        public Condition SecondCondition { get; set; }

        /// <summary>
        /// Gets or sets the number of times the condition needs to be true before
        /// raising the alarm. Any false condition reinitialize the counter.
        /// </summary>
        public int CountToRaise { get; set; }

        /// <summary>
        /// Gets or sets the time the group must remain in alarm before the delay
        /// starts.
        ///
        /// For example, if the delay is set to 500 ms, a group must remain in
        /// alarm for 500 ms before the output activates.
        /// </summary>
        public TimeSpan Delay { get; set; }

        /// <summary>
        /// Gets or sets the time the group must remain out of alarm before the
        /// output deactivates.
        ///
        /// For example, if the hold time is set to 500 ms, once a group leaves
        /// the alarm state, the output remains active for an additional 500 ms
        /// </summary>
        public TimeSpan HoldTime { get; set; }

        /// <summary>
        /// Gets or sets the digital output the alarm should writes to.
        /// </summary>
        public OutputType Dout { get; set; }

        /// <summary>
        /// Validates the parameters for the alarm.
        /// </summary>
        /// <param name="dataLayerGroups">The list of groups of the data layer.</param>
        public void Validate(IReadOnlyList<Group> dataLayerGroups)
        {
            // The allowed range is 1 to 100 inclusive, whatever the message text says.
            if (CountToRaise < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(CountToRaise), $"{nameof(CountToRaise)} must be > 1");
            }

            if (CountToRaise > 100)
            {
                throw new ArgumentOutOfRangeException(nameof(CountToRaise), $"{nameof(CountToRaise)} must be <= 100");
            }

            // Zero delay is allowed; the limits are 0 to 5000 ms inclusive.
            if (Delay.TotalMilliseconds < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(Delay), $"{nameof(Delay)} must be > 0");
            }

            if (Delay.TotalMilliseconds > 5000)
            {
                throw new ArgumentOutOfRangeException(nameof(Delay), $"{nameof(Delay)} must be <= 5 seconds");
            }

            // Hold time must be 100 to 5000 ms inclusive, so the 100 ms default is the lowest
            // accepted value.
            if (HoldTime.TotalMilliseconds < 100)
            {
                throw new ArgumentOutOfRangeException(nameof(HoldTime), $"{nameof(HoldTime)} must be > 100 ms");
            }

            if (HoldTime.TotalMilliseconds > 5000)
            {
                throw new ArgumentOutOfRangeException(nameof(HoldTime), $"{nameof(HoldTime)} must be <= 5 seconds");
            }

            // No output (None) or Dout1 to Dout4 pass; any other OutputType value throws.
            switch (Dout)
            {
                case OutputType.None:
                case OutputType.Dout1:
                case OutputType.Dout2:
                case OutputType.Dout3:
                case OutputType.Dout4:
                {
                    break;
                }

                default:
                {
                    throw new ArgumentException(nameof(Dout));
                }
            }

            if (dataLayerGroups == null)
            {
                throw new ArgumentNullException(nameof(dataLayerGroups));
            }

            if (GroupsInUse == null)
            {
                throw new ArgumentNullException(nameof(GroupsInUse));
            }

            // Counting comes before the range and duplicate checks, so too many entries are
            // reported first.
            if (GroupsInUse.Length > dataLayerGroups.Count)
            {
                throw new ArgumentException($"There should be at most {dataLayerGroups.Count} groups in {nameof(GroupsInUse)}");
            }

            // The Enable getter is already false for an empty array, so this branch cannot be
            // reached through it.
            if (GroupsInUse.Length == 0 && this.Enable == true)
            {
                throw new ArgumentException($"Please disable the alrrms if no groups in GroupsInUse");
            }

            foreach (int groupId in GroupsInUse)
            {
                // Group IDs index into dataLayerGroups, so the valid range is 0 to Count - 1.
                if (groupId < 0 || groupId >= dataLayerGroups.Count)
                {
                    throw new ArgumentException($"Group Id should be beetween 0 and {dataLayerGroups.Count} in {nameof(GroupsInUse)}");
                }
            }

            if (GroupsInUse.Distinct().ToArray().Length != GroupsInUse.Length)
            {
                throw new ArgumentException($"Some groups id are duplicate in GroupsInUse");
            }
        }

        /// <inheritdoc/>
        public AlarmAndOutputParam Clone()
        {
            // Shallow copy: GroupsInUse, both Conditions and SharedEnable stay shared with the
            // original, so toggling Enable on the clone also toggles it here.
            return MemberwiseClone() as AlarmAndOutputParam;
        }

        /// <inheritdoc/>
        public ISerializableDescription GetDescription()
        {
            // Only Enable goes into the description.
            return new SerializableDescription(nameof(AlarmAndOutputParam), new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(Enable), new[] { $"{Enable}" } },
            });
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return GetDescription().ToString();
        }
    }
}
