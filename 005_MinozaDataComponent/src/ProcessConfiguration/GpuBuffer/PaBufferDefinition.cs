/*
 * Wraps the list of phased-array group definitions together with a fast B-scan flag. Validate
 * requires at least one group and then validates each group in list order. The description keys
 * each group by its position in the list.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    public sealed class PaBufferDefinition : IDescriptable, ICloneable<PaBufferDefinition>
    {
        #region PROPERTIES
        public IReadOnlyList<PaGroupDefinition> GroupDefinitions { get; }
        public bool UseFastBscan { get; set; }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        public PaBufferDefinition(IReadOnlyList<PaGroupDefinition> groupDefinitions)
        {
            // Null is rejected with an ArgumentException whose message is the parameter name. An
            // empty list is accepted here and rejected only by Validate.
            if (groupDefinitions == null)
            {
                throw new ArgumentException(nameof(groupDefinitions));
            }
            GroupDefinitions = groupDefinitions;
        }
        #endregion CONSTRUCTORS

        #region FUNCTIONS
        public void Validate()
        {
            if (GroupDefinitions.Count <= 0)
            {
                throw new InvalidOperationException("There should be at least one group.");
            }
            foreach (var groupDefinition in GroupDefinitions)
            {
                groupDefinition.Validate();
            }
        }

        public ISerializableDescription GetDescription()
        {
            var subClassName = nameof(PaBufferDefinition);
            var groupDescription = new Dictionary<string, IReadOnlyCollection<string>>();
            for (var i = 0; i < GroupDefinitions.Count; i++)
            {
                var groupDefinition = GroupDefinitions[i];
                // Keys are group_0, group_1 and so on, in list order. Each value is the group's
                // ToString, which is its own description text.
                groupDescription.Add($"group_{i}", new[] { groupDefinition.ToString() });
            }

            return new SerializableDescription(subClassName, groupDescription);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        public PaBufferDefinition Clone()
        {
            // Shallow copy: the clone shares the same group list and the same group objects.
            return MemberwiseClone() as PaBufferDefinition;
        }
        #endregion FUNCTIONS
    }
}
