namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CouplingCheckParam : IConfiguration<CouplingCheckParam>, ICloneable<CouplingCheckParam>
    {
        /// <summary>
        /// This gate id max.
        /// </summary>
        private const ushort IdGateMax = 2;

        public bool IsEnable { get; set; }

        /// <summary>
        /// Id of the gate.
        /// </summary>
        public ushort GateId { get; set; }

        /// <summary>
        /// Number of time a condition on the couplant must be verified in
        /// order to raise the alarm. This number must be >= 1.
        /// </summary>
        public int CountToRaise { get; set; }

        /// <summary>
        /// Time, in seconds, between each blinking.
        /// </summary>
        public double BlinkingPeriod { get; set; }

        /// <summary>
        /// Time, in seconds, during which the coupling check alarm should be active.
        /// </summary>
        public double BlinkingDuration { get; set; }

        /// <summary>
        /// Gets the list of context that will evaluate the coupling check condition.
        /// </summary>
        public ISwappableIdCollection ContextIds { get; }

        /// <summary>
        /// Gets or sets the output when coupling check is activated.
        /// </summary>
        public HardwareOutput Output { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouplingCheckParam"/> class.
        /// </summary>
        /// <param name="contextIds">The <see cref="ISwappableIdCollection"/> to pass to <see cref="ContextIds"/>.</param>
        public CouplingCheckParam(ISwappableIdCollection contextIds)
        {
            // Defaults: enabled, gate 1, three hits to raise, 0.25 s blinking over 2 s on Dout1.
            IsEnable = true;
            GateId = 1;
            CountToRaise = 3;
            BlinkingPeriod = 0.25;
            BlinkingDuration = 2;
            Output = HardwareOutput.Dout1;
            // The collection passed in is stored as is, not copied.
            ContextIds = contextIds;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary>
        /// Creates the clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public CouplingCheckParam Clone()
        {
            // Shallow copy, so the clone shares the same ContextIds collection.
            return MemberwiseClone() as CouplingCheckParam;
        }

        /// <inheritdoc />
        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription(nameof(CouplingCheckParam), new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(IsEnable), new[] { $"{IsEnable}" } },
                { nameof(GateId), new[] { $"{GateId}" } },
                { nameof(CountToRaise), new[] { $"{CountToRaise}" } },
                { nameof(BlinkingPeriod), new[] { $"{BlinkingPeriod} s" } },
                { nameof(BlinkingDuration), new[] { $"{BlinkingDuration} s" } },
                { nameof(Output), new[] { $"{Output}" } },
                { nameof(ContextIds), ContextIds?.ReadOnlySnapshot().Select(id => $"{id}").ToArray() ?? (IReadOnlyCollection<string>)new string[0] },
            });
        }

        /// <inheritdoc />
        public void Validate()
        {
            // A disabled check skips every rule, so disabled settings can hold out-of-range
            // values.
            if (IsEnable == false)
            {
                return;
            }

            // Gate IDs 0 to 2 are accepted.
            if (GateId > IdGateMax)
            {
                throw new ArgumentException("GateId not supported");
            }

            if (CountToRaise < 1)
            {
                throw new ArgumentException($"{nameof(CountToRaise)} should be >= 1 (actual count: {CountToRaise}).");
            }

            // This throws NullReferenceException when ContextIds is null and the check is enabled.
            if (ContextIds.Count < 1)
            {
                throw new ArgumentException($"{nameof(ContextIds)} must contain at least one context ID (actual count: {ContextIds.Count}).");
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
