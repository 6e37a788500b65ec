namespace Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Id;

    /// <summary>
    /// Manages the ID of each output needed for the minimum thickness in zone process.
    /// </summary>
    public class MinimumThicknessOutputIndices
    {
        /// <summary>
        /// Begins a new acquisition context for each group.
        /// </summary>
        public uint ContextDestinationId { get; }

        /// <summary>
        /// A reading of Tmin, one per group.
        /// </summary>
        public uint TminId { get; set; }

        /// <summary>
        /// A zero-based binary signal indicating whether the current reading
        /// of Tmin comes from a new zone, one per group.
        /// </summary>
        public uint TminZId { get; set; }

        /// <summary>
        /// The Tmin reading taken in the index axis.
        /// </summary>
        public uint ITminId { get; set; }

        /// <summary>
        /// A zero-based binary signal indicating whether the current reading
        /// of ITmin comes from a new zone, one per group.
        /// </summary>
        public uint ITminZId { get; set; }

        /// <summary>
        /// The Tmin reading taken in the scan axis.
        /// </summary>
        public uint STminId { get; set; }

        /// <summary>
        /// A zero-based binary signal indicating whether the current reading
        /// of STmin comes from a new zone, one per group.
        /// </summary>
        public uint STminZId { get; set; }

        /// <summary>
        /// Send the minimum thickness indices to the main context.
        /// </summary>
        public uint MinimumContextDestinationId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MinimumThicknessOutputIndices"/> class.
        /// </summary>
        /// <param name="softIdGenerator">The <see cref="IIdGenerator{T}"/> to use to generate identifiers.</param>
        public MinimumThicknessOutputIndices(IIdGenerator<uint> softIdGenerator)
        {
            // IDs are drawn in this fixed order, so with a generator starting at 1 the contexts
            // get 1 and 2 and Tmin through STminZ get 3 to 8; reordering these calls changes every
            // assigned number.
            ContextDestinationId = softIdGenerator.GetNext();
            MinimumContextDestinationId = softIdGenerator.GetNext();
            TminId = softIdGenerator.GetNext();
            TminZId = softIdGenerator.GetNext();
            ITminId = softIdGenerator.GetNext();
            ITminZId = softIdGenerator.GetNext();
            STminId = softIdGenerator.GetNext();
            STminZId = softIdGenerator.GetNext();
        }

        /// <summary>
        /// Gets the description of the identifiers.
        /// </summary>
        /// <returns>The description.</returns>
        public ISerializableDescription GetDescription()
        {
            // ContextDestinationId is left out of the description, while
            // MinimumContextDestinationId is included.
            return new SerializableDescription(nameof(MinimumThicknessOutputIndices), new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(TminId), new[] { $"{TminId}" } },
                { nameof(TminZId), new[] { $"{TminZId}" } },
                { nameof(ITminId), new[] { $"{ITminId}" } },
                { nameof(ITminZId), new[] { $"{ITminZId}" } },
                { nameof(STminId), new[] { $"{STminId}" } },
                { nameof(STminZId), new[] { $"{STminZId}" } },
                { nameof(MinimumContextDestinationId), new[] { $"{MinimumContextDestinationId}" } },
            });
        }

        /// <summary>
        /// Validates the indantifiants.
        /// </summary>
        public void Validate()
        {
            // Only the six reading IDs are compared; the two context IDs take no part in the
            // uniqueness check.
            var allIds = GetAllMinimumThickessReadingIds();
            // Distinct drops repeats, so any setter that reuses an ID makes the counts differ, for
            // example six IDs with one duplicate give five distinct.
            if (allIds.Distinct().Count() != allIds.Count)
            {
                throw new ArgumentException($"Minimum thickness identifiants must be unique.");
            }
        }

        /// <summary>
        /// Gets the list of all minimum thickness reading IDs.
        /// </summary>
        /// <returns>The list of all minimum thickness reading IDs.</returns>
        public List<uint> GetAllMinimumThickessReadingIds()
        {
            // A new list is built on each call, so changing it does not touch the properties.
            return new List<uint>() { TminId, TminZId, ITminId, ITminZId, STminId, STminZId };
        }
    }
}
