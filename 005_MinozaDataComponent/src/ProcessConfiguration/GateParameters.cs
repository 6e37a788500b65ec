using System;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Identifies one gate (I, A or B) with its event type and data type. Instances compare by Id
    /// only.
    /// </summary>
    public class GateParameters : IComparable<GateParameters>
    {
        /// <summary>
        /// The gate id for gate I, which limits raw data before going into the detector channels.
        /// </summary>
        public const ushort IdGateI = 0;

        /// <summary>
        /// The gate id for gate A.
        /// </summary>
        public const ushort IdGateA = 1;

        /// <summary>
        /// The gate id for gate B.
        /// </summary>
        public const ushort IdGateB = 2;

        /// <summary>
        /// The gate Id.
        /// </summary>
        public ushort Id { get; }

        /// <summary>
        /// The event type of the gate.
        /// </summary>
        public GateEventType EventType { get; }
        public DataType DataType { get; }

        /// <summary>
        /// With no event type given, the gate reads amplitude, and EventType keeps its default
        /// value.
        /// </summary>
        public GateParameters(ushort id)
        {
            Id = id;
            DataType = DataComponent.DataType.Amplitude;
            Validate();
        }

        /// <param name="id">The gate id</param>
        /// <param name="type">An event type</param>
        public GateParameters(ushort id, GateEventType type)
        {
            Id = id;
            EventType = type;
            DataType = DataComponent.DataType.Position;
            Validate();
        }
        public GateParameters(ushort id, GateEventType type, DataType dataType)
        {
            Id = id;
            EventType = type;
            DataType = dataType;
            Validate();
        }

        /// <summary>
        /// Validates the gate id.
        /// </summary>
        private void Validate()
        {
            switch (Id)
            {
                case IdGateI:
                case IdGateA:
                case IdGateB:
                    break;
                default:
                    // Any id other than 0, 1 or 2 is rejected at construction, so every instance
                    // has a known gate id.
                    throw new Exception($"Id must be be one of {IdGateI}, {IdGateA} or {IdGateB}");
            }
        }

        public override string ToString()
        {
            return $"Gate id {Id} {DataType} {EventType}";
        }

        public int CompareTo(GateParameters other)
        {
            // Throws NullReferenceException when other is null.
            return Id.CompareTo(other.Id);
        }

        /// <summary>
        /// <para> Swaps firstGateDefinition and secondGateDefinition if secondGateDefinition's id is smaller than firstGate's id.</para>
        /// <para> If secondGateDefinition is null no swap will be taken.</para>
        /// </summary>
        public static void SwapIfFirstIdGreaterThanSecond(ref GateParameters firstGateDefinition, ref GateParameters secondGateDefinition)
        {
            // The references are swapped only when the second id is less than or equal to the
            // first. For example, first 2 and second 1 become 1 and 2. Equal ids also swap, which
            // leaves the order unchanged.
            if (secondGateDefinition == null || secondGateDefinition.CompareTo(firstGateDefinition) > 0)
            {
                return;
            }

            var temp = secondGateDefinition;
            secondGateDefinition = firstGateDefinition;
            firstGateDefinition = temp;
        }
    }
}
