using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    /// <summary>
    /// The description reports only Enable; AlarmAndOutputParams are not included.
    /// </summary>
    public sealed class DigitalOutputDefinition : IDescriptable, ICloneable<DigitalOutputDefinition>
    {
        /// <summary>
        /// Choose if we need to enable the digital output
        /// </summary>
        public bool Enable
        {
            // Backed by a SharedProperty that starts as true.
            get => SharedEnable.Value;
            set => SharedEnable.Value = value;
        }

        /// <summary>
        /// If an output module is present and <see cref="Enable"/> is true, we set
        /// the alarm and analog output definitions.
        /// This boolean is used to know if all alarms should be disabled or if we 
        /// need to compute the analog output.
        /// </summary>
        public bool HasAnyParams => AlarmAndOutputParams != null;

        /// <summary>
        /// One alarm and output parameters for each alarm
        /// </summary>
        public IReadOnlyList<DigitalOutput.AlarmAndOutputParam> AlarmAndOutputParams { get; set; }

        /// <inheritdoc cref="SharedProperty{T}"/>
        internal SharedProperty<bool> SharedEnable;

        public DigitalOutputDefinition()
        {
            SharedEnable = new SharedProperty<bool>(defaultValue: true);
        }

        public void Validate(IReadOnlyList<RawData.Group> dataLayerGroups)
        {
            ValidateAlarmAndOutputParams(dataLayerGroups);
        }

        public ISerializableDescription GetDescription()
        {
            var properties = new Dictionary<string, IReadOnlyCollection<string>>
            {
                ["Enable"] = new[] { $"{Enable}" },
            };

            return new SerializableDescription(nameof(DigitalOutputDefinition), properties);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        public DigitalOutputDefinition Clone()
        {
            // Shallow copy: the clone holds the same AlarmAndOutputParams list and the same
            // SharedEnable field value.
            return MemberwiseClone() as DigitalOutputDefinition;
        }

        private void ValidateAlarmAndOutputParams(IReadOnlyList<RawData.Group> dataLayerGroups)
        {
            // Null means no alarm parameters are set; nothing is checked, and dataLayerGroups may
            // then be null.
            if (AlarmAndOutputParams == null)
            {
                return;
            }
            if (dataLayerGroups == null)
            {
                throw new ArgumentNullException(nameof(dataLayerGroups));
            }

            // Exactly three entries are required, in the order Alarm1, Alarm2, Alarm3. Position i
            // must carry expectedAlarmIds[i].
            DigitalOutput.AlarmAndOutput.AlarmId[] expectedAlarmIds =
            {
                DigitalOutput.AlarmAndOutput.AlarmId.Alarm1,
                DigitalOutput.AlarmAndOutput.AlarmId.Alarm2,
                DigitalOutput.AlarmAndOutput.AlarmId.Alarm3
            };
            if (AlarmAndOutputParams.Count != expectedAlarmIds.Length)
            {
                throw new ArgumentException($"There should be exactly {expectedAlarmIds.Length} {nameof(AlarmAndOutputParams)}");
            }

            for (int i = 0; i < AlarmAndOutputParams.Count; i++)
            {
                if (AlarmAndOutputParams[i].AlarmId != expectedAlarmIds[i])
                {
                    throw new ArgumentException($"{nameof(AlarmAndOutputParams)}[{i}].{nameof(DigitalOutput.AlarmAndOutputParam.AlarmId)} should be {expectedAlarmIds[i]}");
                }
                // Each entry checks itself against the data layer groups, after its AlarmId is
                // confirmed.
                AlarmAndOutputParams[i].Validate(dataLayerGroups);
            }
        }
    }
}
