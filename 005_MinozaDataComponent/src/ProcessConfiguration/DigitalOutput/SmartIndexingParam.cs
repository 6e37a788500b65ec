/*
 * Holds two index-axis values for a probe as a configuration with no checks: Validate accepts any
 * pair, Clone copies both fields through MemberwiseClone, and ToString shows the description built
 * by GetDescription.
 */
namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput
{
    using System;
    using System.Collections.Generic;

    public class SmartIndexingParam : IConfiguration<SmartIndexingParam>, ICloneable<SmartIndexingParam>, IDescriptable
    {
        public float ProbeIndexAxisJustRightInMm { get; set; }

        public float ProbeIndexAxisTooFarInMm { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary>
        /// Creates the clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public SmartIndexingParam Clone()
        {
            return MemberwiseClone() as SmartIndexingParam;
        }

        /// <inheritdoc />
        public ISerializableDescription GetDescription()
        {
            // Each value is written with default float formatting, keyed by its property name.
            return new SerializableDescription(nameof(SmartIndexingParam), new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(ProbeIndexAxisJustRightInMm), new[] { $"{ProbeIndexAxisJustRightInMm}" } },
                { nameof(ProbeIndexAxisTooFarInMm), new[] { $"{ProbeIndexAxisTooFarInMm}" } },
            });
        }

        /// <inheritdoc />
        public void Validate()
        {
        }
    }
}
