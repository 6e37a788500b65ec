/*
 * Holds one DebugName setting for the branch merger, turns it into a one-leaf serializable
 * description that ToString reuses, and copies it through Clone.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration 
{
    public class BranchMergerConfiguration : IConfiguration<BranchMergerConfiguration>
    {
        public string DebugName { get; set; } = nameof(CScanValuesSoftGainConfiguration);

        public ISerializableDescription GetDescription()
        {
            string typeName = nameof(BranchMergerConfiguration);
            // A null DebugName is written as an empty string, so the leaf array never holds null.
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                {nameof(DebugName), new[] { DebugName ?? "" }}
            };
            return new SerializableDescription(typeName, leaves, null);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        public void Validate()
        {
        }

        public BranchMergerConfiguration Clone()
        {
            return new BranchMergerConfiguration {DebugName = DebugName};
        }
    }
}
