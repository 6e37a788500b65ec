/*
 * Holds one focal law: its first pulser and receiver, its global delay, its element list and its
 * beam position. The position values are read from a private LawPosition rather than stored a
 * second time. Instances are built by LawFileConverter and copied with Clone.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.FocalLaws
{
    public class LawConfiguration
    {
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
        /// Counts the list passed to the constructor; LawFileConverter uses the first law's count
        /// as the elements per law.
        /// </summary>
        public int ElementCount => Elements.Count;

        public LawConfiguration
            (
                uint firstPulser,
                uint firstReceiver,
                LawPosition lawPosition,
                double delay,
                IReadOnlyList<ElementConfiguration> elements
            )
        {
            FirstPulser = firstPulser;
            FirstReceiver = firstReceiver;
            _lawPosition = lawPosition;
            Delay = delay;
            Elements = elements;
        }

        /// <summary>
        /// Deep copy: the position and every element are cloned into a new list, so changes to the
        /// copy never reach this law.
        /// </summary>
        public LawConfiguration Clone()
        {
            return new LawConfiguration
            (
                FirstPulser, 
                FirstReceiver, 
                _lawPosition.Clone(),
                Delay, 
                Elements.Select(e => e.Clone()).ToList()
            );
        }
    }
}
