/*
 * Holds the immutable settings of focal laws. Each LawConfiguration gathers the per-element delays
 * and on/off states of one law, together with its first pulser and receiver, its law delay and a
 * LawPosition that supplies the angles, offsets and focusing depth. Both types offer Clone to make
 * a deep copy.
 */
namespace Minoza.BusinessCore.FocalLaws
{
    using BaseUtil.Net.Unit;
    using Minoza.BusinessCore.PhasedArray;
    using Minoza.Model.UltrasoundTechnology;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Per-element part of a law: the emitter and receiver numbers, the transmission and reception
    /// delays, and whether the element emits and receives. All values are fixed at construction.
    /// </summary>
    public class ElementConfiguration
    {
        public uint EmitterNumber { get; }

        public uint ReceiverNumber { get; }

        public double TransmissionDelay { get; }

        public double ReceptionDelay { get; }

        public bool EmitterState { get; }

        public bool ReceiverState { get; }

        public ElementConfiguration(uint emitterNumber, uint receiverNumber, double transmissionDelay, double receptionDelay, bool emitterState, bool receiverState)
        {
             EmitterNumber = emitterNumber;
            ReceiverNumber = receiverNumber;
            TransmissionDelay = transmissionDelay;
            ReceptionDelay = receptionDelay;
            EmitterState = emitterState;
            ReceiverState = receiverState;
        }

        public ElementConfiguration Clone()
        {
            return new ElementConfiguration(EmitterNumber, ReceiverNumber, TransmissionDelay, ReceptionDelay, EmitterState, ReceiverState);
        }
    }

    public class LawConfiguration
    {
        /// <summary>
        /// The five position properties below read through to this object rather than copying its
        /// values, so the law reports whatever the position holds.
        /// </summary>
        private readonly LawPosition _lawPosition;

        public uint FirstPulser { get; }

        public uint FirstReceiver { get; }

        public double RefractedAngle => _lawPosition.RefractedAngle;

        public double BeamSkewAngle => _lawPosition.BeamSkewAngle;

        public double PrimaryOffset => _lawPosition.PrimaryOffset;

        public double SecondaryOffset => _lawPosition.SecondaryOffset;

        public double FocusingDepth => _lawPosition.FocusingDepth;

        public double Delay { get; }

        public IReadOnlyList<ElementConfiguration> Elements { get; }

        /// <summary>
        /// Counts the element list given at construction. LawFileConverter uses the first law's
        /// count as the element count for a whole set.
        /// </summary>
        public int ElementCount => Elements.Count;

        public LawConfiguration(uint firstPulser, uint firstReceiver, LawPosition lawPosition, double delay,
                                IReadOnlyList<ElementConfiguration> elements)
        {
            FirstPulser = firstPulser;
            FirstReceiver = firstReceiver;
            _lawPosition = lawPosition;
            Delay = delay;
            Elements = elements;
        }

        /// <summary>
        /// Deep copy: clones the position and each element into a new list, so the copy shares no
        /// LawPosition or ElementConfiguration object with the original.
        /// </summary>
        public LawConfiguration Clone()
        {
            return new LawConfiguration(FirstPulser,
                                        FirstReceiver,
                                        _lawPosition.Clone(),
                                        Delay,
                                        Elements.Select(e => e.Clone()).ToList());
        }
    }
}
