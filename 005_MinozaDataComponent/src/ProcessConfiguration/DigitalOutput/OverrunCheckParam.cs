namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput
{
    using System;
    using System.Collections.Generic;

    public class OverrunCheckParam : IConfiguration<OverrunCheckParam>, ICloneable<OverrunCheckParam>
    {
        /// <summary>
        /// Red is on Dout2 and green on Dout3, so with CouplingCheckParam's default of Dout1 the
        /// three use separate outputs.
        /// </summary>
        public OverrunCheckParam()
        {
            IsEnable = true;
            BlinkingPeriod = 0.25;
            BlinkingDuration = 2;
            OverrunHoldTime = .5;
            OutputRed = HardwareOutput.Dout2;
            OutputGreen = HardwareOutput.Dout3;
        }

        public bool IsEnable { get; set; }

        /// <summary>
        /// Read only, equals to 1.
        /// Overrunning one gate is enough to alert the operator.
        /// </summary>
        public int CountToRaise { get => 1; }

        /// <summary>
        /// Blinking period, in seconds.
        /// </summary>
        public double BlinkingPeriod { get; set; }

        /// <summary>
        /// Time, in seconds, during which the overrun alarm should be active.
        /// </summary>
        public double BlinkingDuration { get; set; }

        /// <summary>
        /// The time in seconds during which the alarm activation. Use to avoid
        /// slight blinking when falling out of spec.
        /// </summary>
        public double OverrunHoldTime { get; set; }

        /// <summary>
        /// Gets or sets the red output when overrun is activated.
        /// </summary>
        public HardwareOutput OutputRed { get; set; }

        /// <summary>
        /// Gets or sets the green output when overrun is activated.
        /// </summary>
        public HardwareOutput OutputGreen { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary>
        /// Creates the clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public OverrunCheckParam Clone()
        {
            return MemberwiseClone() as OverrunCheckParam;
        }

        /// <inheritdoc />
        public ISerializableDescription GetDescription()
        {
            // OverrunHoldTime is left out of the description.
            return new SerializableDescription(nameof(OverrunCheckParam), new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(IsEnable), new[] { $"{IsEnable}" } },
                { nameof(CountToRaise), new[] { $"{CountToRaise}" } },
                { nameof(BlinkingPeriod), new[] { $"{BlinkingPeriod} s" } },
                { nameof(BlinkingDuration), new[] { $"{BlinkingDuration} s" } },
                { nameof(OutputRed), new[] { $"{OutputRed}" } },
                { nameof(OutputGreen), new[] { $"{OutputGreen}" } },
            });
        }

        /// <inheritdoc />
        public void Validate()
        {
            // A disabled check skips validation entirely; OverrunHoldTime is never checked.
            if (IsEnable == false)
            {
                return;
            }

            if (CountToRaise < 1)
            {
                throw new ArgumentException($"{nameof(CountToRaise)} should be >= 1 (actual count: {CountToRaise}).");
            }

            if (BlinkingPeriod <= 0)
            {
                throw new ArgumentException($"{nameof(BlinkingPeriod)} must be > 0 (actual value: {BlinkingPeriod}).");
            }

            if (BlinkingDuration <= 0)
            {
                throw new ArgumentException($"{nameof(BlinkingDuration)} must be > 0 (actual value: {BlinkingDuration}).");
            }
        }
    }
}
