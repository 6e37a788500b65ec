namespace Minoza.Model.Layout.Configuration
{
    /// <summary>
    /// Represents a key for looking up pipeline configurations.
    /// </summary>
    internal readonly struct PipelineConfigurationKey
    {
        /// <summary>
        /// Index used by the two-argument Create, so a key built without an index equals one built
        /// with index 0.
        /// </summary>
        private const uint DefaultIndex = 0;

        private readonly int _hashCode;

        /// <summary>
        /// Gets the pipeline frequency.
        /// </summary>
        public uint PipelineFrequency { get; }

        /// <summary>
        /// Gets the group ID.
        /// </summary>
        public uint GroupId { get; }
        /// <summary>
        /// Gets the index.
        /// </summary>
        public uint Index { get; }

        /// <summary>
        /// Creates a new <see cref="PipelineConfigurationKey"/> with the specified frequency and group ID, WITHOUT an index
        /// </summary>
        /// <param name="pipelineFrequency">The pipeline frequency.</param>
        /// <param name="groupId">The group ID.</param>
        public static PipelineConfigurationKey Create(uint pipelineFrequency, uint groupId)
        {
            return Create(pipelineFrequency, groupId, DefaultIndex);
        }

        /// <summary>
        /// Creates a new <see cref="PipelineConfigurationKey"/> with the specified frequency, group ID and index.
        /// </summary>
        /// <param name="pipelineFrequency">The pipeline frequency.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="index">The index.</param>
        public static PipelineConfigurationKey Create(uint pipelineFrequency, uint groupId, uint index)
        {
            return new PipelineConfigurationKey(pipelineFrequency, groupId, index);
        }

        private PipelineConfigurationKey(uint pipelineFrequency, uint groupId, uint index)
        {
            PipelineFrequency = pipelineFrequency;
            GroupId = groupId;
            Index = index;
            // The hash is computed once at construction, which is sound only because all three
            // fields are get-only and never change afterwards.
            _hashCode = (PipelineFrequency, GroupId, index).GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            // Any non-key object, including null, compares unequal, so boxed keys can be used as
            // dictionary keys without extra checks.
            if (obj is not PipelineConfigurationKey otherKey) return false;

            // Equality uses the same three fields as the cached hash, so equal keys always hash
            // alike. Keys differing only in Index stay distinct.
            return otherKey.PipelineFrequency == PipelineFrequency && otherKey.GroupId == GroupId && otherKey.Index == Index;
        }

        public override int GetHashCode() => _hashCode;

        public override string ToString()
        {
            return $"[Frequency={PipelineFrequency}, Group={GroupId}, Index={Index}]";
        }
    }
}
