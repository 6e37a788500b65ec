using Minoza.DataComponent.ProcessConfiguration.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    /// <summary>
    /// Serialized configuration for bscanMerged.
    /// </summary>
    public sealed class BscanMergedDefinition : IConfiguration<BscanMergedDefinition>
    {
        /// <summary>
        /// An array of contexts
        /// </summary>
        public IReadOnlyIdCollection ContextIds { get; }

        /// <summary>
        /// The indexation offset for each Context
        /// </summary>
        public IReadOnlyList<double> ContextIndexOffsets { get; }

        /// <summary>
        /// The refracted angle for each Context
        /// </summary>
        public IReadOnlyList<double> ContextRefractedAngles { get; }

        /// <summary>
        /// The velocity
        /// </summary>
        public double Velocity { get; }

        /// <summary>
        /// The A-scan resolution
        /// </summary>
        public double AScanPointResolution { get; }

        /// <summary>
        /// The minimum context id in the context array. Used to update the bscanmerged buffer dynamically, use Locks to use/modify it.
        /// </summary>
        internal SharedProperty<int> SharedContextIdMin { get; }

        /// <summary>
        /// The maximum context id in the context array. Used to update the bscanmerged buffer dynamically, use Locks to use/modify it.
        /// </summary>
        internal SharedProperty<int> SharedContextIdMax { get; }

        /// <summary>
        /// The minimum context id in the context array.
        /// </summary>
        public int ContextIdMin => SharedContextIdMin.Value;

        /// <summary>
        /// The maximum context id in the context array.
        /// </summary>
        public int ContextIdMax => SharedContextIdMax.Value;

        /// <summary>
        /// The context count
        /// </summary>
        public int ContextCount => ContextIdMax - ContextIdMin + 1;

        /// <summary>
        /// Initialize new instance with given values. ContextId min and max should belong to the ContextIds array.
        /// </summary>
        public BscanMergedDefinition(IReadOnlyIdCollection contextIds, IReadOnlyList<double> contextIndexOffsets = default, IReadOnlyList<double> contextRefractedAngles = default, double velocity = default, double aScanPointResolution = default)
        {
            ContextIds = contextIds;
            // Min and max are taken from the first and last ids in enumeration order, which for a
            // hash set may not be numeric order. An empty collection makes First throw. Values
            // above int.MaxValue wrap when cast to int.
            SharedContextIdMin = new SharedProperty<int>((int)contextIds.First());
            SharedContextIdMax = new SharedProperty<int>((int)contextIds.Last());
            // These lists and numbers are optional. When omitted they default to null and 0.
            ContextIndexOffsets = contextIndexOffsets;
            ContextRefractedAngles = contextRefractedAngles;
            Velocity = velocity;
            AScanPointResolution = aScanPointResolution;
        }

        /// <summary>
        /// Sets the Context id range which will be rendered. Both ids must belong to the group and contextIdMin must not be greater than contextIdMax.
        /// </summary>
        /// <param name="contextIdMin">The minimum context id to render in the buffer</param>
        /// <param name="contextIdMax">The maximum context id to render in the buffer</param>
        public void UpdateContextRange(int contextIdMin, int contextIdMax)
        {
            // A negative int cast to uint becomes a large value. It passes only if the collection
            // happens to hold that value.
            if (!ContextIds.Contains((uint)contextIdMin))
            {
                throw new ArgumentOutOfRangeException(nameof(contextIdMin), $"This context ID does not belong to this group");
            }

            if (!ContextIds.Contains((uint)contextIdMax))
            {
                throw new ArgumentOutOfRangeException(nameof(contextIdMax), $"This context ID does not belong to this group");
            }

            // Equal ids are allowed and render one context.
            if (contextIdMax < contextIdMin) 
            {
                throw new ArgumentException($"{nameof(contextIdMin)} should be <= than {nameof(contextIdMax)}");
            }

            // Both properties are locked, in the order min then max, before either changes.
            // GetContextRange uses the same order, so a reader never sees a new min with an old
            // max.
            try
            {
                SharedContextIdMin.Lock();
                SharedContextIdMax.Lock();

                SharedContextIdMin.Value = contextIdMin;
                SharedContextIdMax.Value = contextIdMax;
            }
            finally
            {
                SharedContextIdMin.Unlock();
                SharedContextIdMax.Unlock();
            }
        }

        /// <summary>
        /// Obtains the current range to render in the bscan merged process.
        /// </summary>
        /// <param name="contextIdMin">The min context id used to be rendered in the buffer</param>
        /// <param name="contextCount">The amount of contexts that will be rendered in the buffer</param>
        public void GetContextRange(out int contextIdMin, out int contextCount) 
        {
            try
            {
                SharedContextIdMin.Lock();
                SharedContextIdMax.Lock();

                contextIdMin = SharedContextIdMin.Value;
                // The count is read while both locks are held. For example, min 3 and max 7 give 7
                // - 3 + 1 = 5.
                contextCount = ContextCount;
            }
            finally
            {
                SharedContextIdMin.Unlock();
                SharedContextIdMax.Unlock();
            }
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        public void Validate()
        {
            // Equal values pass, so this only rejects a reversed range.
            if (ContextIdMin > ContextIdMax)
            {
                throw new ArgumentException($"{nameof(SharedContextIdMin)} should be < than {nameof(SharedContextIdMax)}");
            }
        }

        /// <summary>
        /// Describe this instance as an ISerializableDescription.
        /// It supports serialization from the API GetProcessConfiguration.
        /// </summary>
        /// <returns>The description of this BscanMergedDefinition.</returns>
        public ISerializableDescription GetDescription()
        {
            string description = nameof(BscanMergedDefinition);
            // Only the current range is described. The offsets, angles, velocity and resolution
            // are left out.
            var primitives = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                { nameof(ContextIdMin), new[] { string.Format("{0}", ContextIdMin) } },
                { nameof(ContextIdMax), new[] { string.Format("{0}", ContextIdMax) } },
            };

            return new SerializableDescription(description, primitives);
        }

        /// <summary>
        /// Provides a string description of the instance.
        /// </summary>
        /// <returns> A string description of the instance.</returns>
        public override string ToString() => GetDescription().ToString();

        /// <summary>
        /// Perform a clone of the instance
        /// </summary>
        /// <returns> Cloned BscanMergedDefinition </returns>
        public BscanMergedDefinition Clone() => MemberwiseClone() as BscanMergedDefinition;
    }
}
