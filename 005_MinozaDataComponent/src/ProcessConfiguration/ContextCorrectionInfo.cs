/*
 * Describes a correction for one destination with a scale coefficient, an offset and a position
 * mode, all settable, plus a check that the coefficient is nonzero and a text description used by
 * ToString.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class ContextCorrectionInfo : IDescriptable
    {
        public enum PositionTypeEnum
        {
            AbsolutePosition,
            RelativePosition,
            AbsoluteAndRelativePosition,            
        }
        public uint DestinationId { get; set; }
        public float MultiplicationCoefficient { get; set; }
        public float TranslationOffset { get; set; }
        public PositionTypeEnum PositionType { get; set; }
        /// <summary>
        /// The defaults give an identity scale of 1 with relative positioning; DestinationId and
        /// TranslationOffset keep their zero defaults.
        /// </summary>
        public ContextCorrectionInfo()
        {
            MultiplicationCoefficient = 1.0f;
            PositionType = PositionTypeEnum.RelativePosition;
        }

        /// <summary>
        /// A shallow copy is enough here, since every property is a number or an enum.
        /// </summary>
        public ContextCorrectionInfo Clone()
        {
            return (MemberwiseClone() as ContextCorrectionInfo)!;
        }

        #region IDescriptable

        public ISerializableDescription GetDescription()
        {
            string typeName = $"{nameof(ContextCorrectionInfo)}";
            var properties = new Dictionary<string, IReadOnlyCollection<string>>
            {
               {nameof(DestinationId), new string[] { $"{DestinationId}" }},
               {nameof(MultiplicationCoefficient), new string[] { $"{MultiplicationCoefficient}" }},
               {nameof(TranslationOffset), new string[] { $"{TranslationOffset}" }},
               {nameof(PositionType), new string[] { $"{PositionType:F}" }}
            };
            return new SerializableDescription(typeName, properties, null);
        }

        #endregion

        public void Validate()
        {
            // Only a coefficient approximately equal to zero is rejected; negative values pass.
            if (Comparison.AreApproximatelyEqual(MultiplicationCoefficient, 0.0))
            {
                throw new ArgumentException("Multiplication coefficient of 0 is not supported.");
            }
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }
    }
}
