/*
 * Keeps the model groups of a device in list order and finds them by their ID with a linear scan.
 * The three TryGetById overloads share one scan on the concrete Group and differ only in the type
 * of their out parameter. GetById throws KeyNotFoundException in the case where they return false.
 * A lookup returns the first group with a matching ID.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// The groups of a device, in order, with their lookup by identifier.
    /// </summary>
    internal sealed class GroupCollection : LocalObservableList<Group>, IGroupCollectionQueries
    {
        public IEnumerable<IInternalGroup> GetAll()
        {
            return this;
        }

        public bool TryGetById(uint id, out Group group)
        {
            group = this.FirstOrDefault(candidate => candidate.ID == id);
            return group != null;
        }

        public bool TryGetById(uint id, out IInternalGroup group)
        {
            var result = TryGetById(id, out Group actualGroup);
            group = actualGroup;
            return result;
        }

        public bool TryGetById(uint id, out IGroup group)
        {
            var result = TryGetById(id, out Group actualGroup);
            group = actualGroup;
            return result;
        }

        public IInternalGroup GetById(uint id)
        {
            if (!TryGetById(id, out Group group))
                throw new KeyNotFoundException($"No group with identifier {id}.");
            return group;
        }

        /// <summary>
        /// The position of the group, -1 when it is not in the collection.
        /// </summary>
        public int GetGroupIndex(IGroup group)
        {
            // A group that is not the concrete Group type gives -1 without searching the list.
            return group is Group modelGroup ? IndexOf(modelGroup) : -1;
        }

        /// <summary>
        /// The lowest identifier no group uses.
        /// </summary>
        public uint GetNextGroupId()
        {
            // Finds the lowest free ID, filling gaps: with IDs 0, 1 and 3 in use, the loop tries
            // 0, 1 and 2 and returns 2. Each try scans the whole list.
            uint id = 0;
            while (this.Any(group => group.ID == id))
                id++;
            return id;
        }

        public bool AreGroupAttachedToProbeAssembly(IProbeAssembly probeAssembly)
        {
            // Stops at the first group whose source probe assembly is the given one; an empty
            // collection gives false.
            return this.Any(group => group.SourceProbeAssembly.Value == probeAssembly);
        }
    }
}
