/*
 * Immutable per-element settings of a focal law: the emitter and receiver numbers, the
 * transmission and reception delays, and whether each side is on. LawFileConverter fills these
 * with zero-based numbers and with delays in seconds.
 */
namespace Minoza.BusinessCore.FocalLaws
{
    public class ElementConfiguration
    {
        public uint EmitterNumber { get; }
        public uint ReceiverNumber { get; }

        public double TransmissionDelay { get; }
        public double ReceptionDelay { get; }

        public bool EmitterState { get; }
        public bool ReceiverState { get; }

        public ElementConfiguration
            (
                uint emitterNumber,
                uint receiverNumber,
                double transmissionDelay,
                double receptionDelay,
                bool emitterState,
                bool receiverState
            )
        {
            EmitterNumber = emitterNumber;
            ReceiverNumber = receiverNumber;
            TransmissionDelay = transmissionDelay;
            ReceptionDelay = receptionDelay;
            EmitterState = emitterState;
            ReceiverState = receiverState;
        }

        /// <summary>
        /// Builds a new instance with the same values, so a cloned law holds its own element
        /// objects instead of sharing them.
        /// </summary>
        public ElementConfiguration Clone()
        {
            return new ElementConfiguration
                (
                    EmitterNumber,
                    ReceiverNumber,
                    TransmissionDelay,
                    ReceptionDelay,
                    EmitterState,
                    ReceiverState
                );
        }
    }
}
