namespace Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone
{
    using System;
    using System.Collections.Generic;
    using Minoza.DataComponent;

    /// <summary>
    /// Represents a zone in the Scan / Index axis where to search for the minimum thickness.
    /// </summary>
    public class ScanIndexZone : IDescriptable, ICloneable<ScanIndexZone>
    {
        /// <summary>
        /// The start value in the scan axis.
        /// </summary>
        public long ScanStart { get; }

        /// <summary>
        /// The end value in the scan axis.
        /// </summary>
        public long ScanEnd { get; }

        /// <summary>
        /// The start value in the index axis.
        /// </summary>
        public long IndexStart { get; }

        /// <summary>
        /// The end value in the index axis.
        /// </summary>
        public long IndexEnd { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanIndexZone"/> class.
        /// </summary>
        public ScanIndexZone()
        {
            // All four axes at -1 is the sentinel IsEmpty tests for; this constructor skips
            // Validate, which -1 to -1 would pass anyway.
            ScanStart = -1;
            ScanEnd = -1;
            IndexStart = -1;
            IndexEnd = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanIndexZone"/> class.
        /// </summary>
        /// <param name="scanStart">The start in the X axis.</param>
        /// <param name="scanEnd">The end in the X axis.</param>
        /// <param name="indexStart">The start in the Y axis.</param>
        /// <param name="indexEnd">The end in the Y axis.</param>
        public ScanIndexZone(long scanStart, long scanEnd, long indexStart, long indexEnd)
        {
            ScanStart = scanStart;
            ScanEnd = scanEnd;
            IndexStart = indexStart;
            IndexEnd = indexEnd;
            // Only Start greater than End is rejected, so a zero-width zone such as 5 to 5 and
            // negative bounds are accepted.
            Validate();
        }

        /// <summary>
        /// Determines whether an instance of the <see cref="ScanIndexZone"/> class is an empty zone.
        /// An empty zone means that the entire zone should be used.
        /// </summary>
        /// <returns>True if the instance is the empty zone; otherwise false.</returns>
        public bool IsEmpty()
        {
            // A zone with only some axes at -1, such as scan -1 to -1 with index 0 to 10, is not
            // empty.
            return ScanStart == -1 && ScanEnd == -1 && IndexStart == -1 && IndexEnd == -1;
        }

        /// <summary>
        /// Validates the index and scan positions in the zone.
        /// </summary>
        public void Validate()
        {
            // Scan is checked first, so when both axes are inverted the exception names Scan.
            ValidateValueStartEnd(ScanStart, ScanEnd, "Scan");
            ValidateValueStartEnd(IndexStart, IndexEnd, "Index");
        }

        /// <inheritdoc/>
        public ScanIndexZone Clone()
        {
            // All four properties are get-only longs, so a shallow copy is a full, independent
            // copy.
            return MemberwiseClone() as ScanIndexZone;
        }

        /// <inheritdoc/>
        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription(nameof(ScanIndexZone), new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(ScanStart), new[] { $"{ScanStart}" } },
                { nameof(ScanEnd), new[] { $"{ScanEnd}" } },
                { nameof(IndexStart), new[] { $"{IndexStart}" } },
                { nameof(IndexEnd), new[] { $"{IndexEnd}" } }
            });
        }

        /// <summary>
        /// Equal Start and End pass; the message carries both values, for example "Scan Start &gt;
        /// End (10 &gt; 3)".
        /// </summary>
        private void ValidateValueStartEnd(long valueStart, long valueEnd, string axisName)
        {
            if (valueStart > valueEnd)
            {
                throw new ArgumentException($"{axisName} Start > End ({valueStart} > {valueEnd})");
            }
        }
    }
}
