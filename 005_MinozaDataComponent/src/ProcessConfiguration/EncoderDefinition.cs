/*
 * Holds one encoder's id, step count, polarity and tolerance. All of these are value types, so
 * Clone returns a fully independent copy.
 */
using System;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Identifies an encoder and its settings.
    /// </summary>
    public class EncoderDefinition : IEncoderDefinition, ICloneable<EncoderDefinition>
    {
        public uint EncoderId { get; set; }
        public double StepCount { get; set; }
        public bool PolarityReversed { get; set; }
        public double Tolerance { get; set; }
        public EncoderDefinition Clone()
        {
            return MemberwiseClone() as EncoderDefinition;
        }
    }
}
