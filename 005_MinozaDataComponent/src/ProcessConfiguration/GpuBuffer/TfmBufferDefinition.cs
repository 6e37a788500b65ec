/*
 * Holds the list of TFM group definitions that make up one buffer. Validate requires at least one
 * group and validates each group in order. The description keys each group as group_i with that
 * group's ToString text. Clone builds a new instance around a copy of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    public sealed class TfmBufferDefinition : IDescriptable, ICloneable<TfmBufferDefinition>
    {
        #region PROPERTIES
        public IReadOnlyList<TfmGroupDefinition> GroupDefinitions { get; }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        public TfmBufferDefinition(IReadOnlyList<TfmGroupDefinition> groupDefinitions)
        {
            // Null throws at once. An empty list is accepted until Validate is called.
            GroupDefinitions = groupDefinitions ?? throw new ArgumentNullException(nameof(groupDefinitions));
        }
        #endregion CONSTRUCTORS
        #region FUNCTIONS
        public void Validate()
        {
            // Checked here rather than in the constructor, so an empty buffer can exist but never
            // passes validation.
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
            var subClassName = nameof(TfmBufferDefinition);
            var groupDescription = new Dictionary<string, IReadOnlyCollection<string>>();
            for (var i = 0; i < GroupDefinitions.Count; i++)
            {
                var groupDefinition = GroupDefinitions[i];
                groupDescription.Add($"group_{i}", new[] { groupDefinition.ToString() });
            }

            return new SerializableDescription(subClassName, groupDescription);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        public TfmBufferDefinition Clone()
        {
            // Copies the list, but the clone and the original hold the same group objects.
            return new TfmBufferDefinition(GroupDefinitions.ToList());
        }
        #endregion FUNCTIONS
    }
}
