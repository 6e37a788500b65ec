/*
 * Numbers every context of every group with consecutive data component IDs, in group order and
 * then context order, and keeps them in a bidirectional dictionary so either side can be looked
 * up. The map is built in the constructor and rebuilt on each change the observer reports for any
 * context collection, or when UpdateMap is called. Every conversion throws while the map is null.
 * Dispose releases the observer, after which changes no longer rebuild the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net;

using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    public sealed class BusinessToDataComponentContextIdentifierConverter : IContextIdConverter, IDisposable
    {
        public BusinessToDataComponentContextIdentifierConverter(
            IContextGroupList contextGroupList)
        {
            _contextGroupList = contextGroupList;
            // The observer is created before the first build and calls OnContextCollectionChanged
            // on each change.
            _allContextCollectionsObserver = new AllContextCollectionsObserver(_contextGroupList, OnContextCollectionChanged);

            UpdateMap();
        }

        public void UpdateMap()
        {
            // The whole map is replaced and numbering restarts at 0, so a context's data component
            // ID changes when earlier contexts are added or removed.
            _businessToDataComponentIdMap = CreateMap(_contextGroupList);
        }

        public uint ToDataComponent(
            ContextIdentifier contextIdentifier)
        {
            Invariant();

            return _businessToDataComponentIdMap[contextIdentifier];
        }

        public uint ToDataComponent(uint groupId, uint contextId)
        {
            var id = new ContextIdentifier { GroupId = groupId, ContextId = contextId };

            return ToDataComponent(id);
        }

        public uint ToDataComponent(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, uint contextId)
        {
            return ToDataComponent(phasedArrayConventionalContextGroup.ID, contextId);
        }

        public uint ToDataComponent(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, uint contextId)
        {
            return ToDataComponent(totalFocusingMethodContextGroup.ID, contextId);
        }

        public ContextIdentifier FromDataComponent(uint contextIdentifier)
        {
            Invariant();

            // Reverse lookup from a data component ID to its group and context pair.
            return _businessToDataComponentIdMap[contextIdentifier];
        }

        public void Dispose()
        {
            ReleaseContextObserver();
        }

        public List<uint> GetContextsIndexes(GroupIdentifier groupIdentifier)
        {
            // Returns null when no group has the ID, when it is not full matrix capture, or when
            // it is not an ITotalFocusingMethodContextGroup.
            IContextGroup group = _contextGroupList.FirstOrDefault(g => g.ID == groupIdentifier.Identifier);

            if (group == null)
            {
                return null;
            }

            if (group.GroupTechnology == Technology.FullMatrixCaptureUltrasound)
            {
                return GetTfmContextsIndex(group);
            }
            return null;
        }

        private List<uint> GetTfmContextsIndex(IContextGroup group)
        {
            ITotalFocusingMethodContextGroup tfmGroup = group as ITotalFocusingMethodContextGroup;

            if (tfmGroup == null)
            {
                return null;
            }

            var indexes = new List<uint>();

            // Follows the group's Contexts order and converts each through the current map.
            foreach (ITotalFocusingMethodContext context in tfmGroup.Contexts)
            {
                uint index = ToDataComponent(group.ID, context.ID);
                indexes.Add(index);
            }

            return indexes;
        }

        private void ReleaseContextObserver()
        {
            // Clearing the field makes a second Dispose do nothing.
            _allContextCollectionsObserver?.Dispose();
            _allContextCollectionsObserver = null;
        }

        private void OnContextCollectionChanged(AllContextCollectionsObserver.ContextCollectionChangedEventArgs contextCollectionChangedEventArgs)
        {
            UpdateMap();
        }

        private static BidirectionalDictionary<ContextIdentifier, uint> CreateMap(IContextGroupList contextGroupList)
        {
            var builder = new BidirectionalDictionaryBuilder<ContextIdentifier, uint>();

            // The counter carries across groups: a first group of three contexts takes 0 to 2, a
            // second of two takes 3 and 4.
            uint id = 0;

            foreach (IContextGroup group in contextGroupList)
            {
                // Phased array is tried first, then total focusing method; any other group type
                // throws, from the constructor or the change callback alike.
                IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup = group as IPhasedArrayConventionalContextGroup;
                if (phasedArrayConventionalContextGroup != null)
                {
                    id = Append(builder, phasedArrayConventionalContextGroup, id);
                    continue;
                }

                ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup = group as ITotalFocusingMethodContextGroup;
                if (totalFocusingMethodContextGroup != null)
                {
                    id = Append(builder, totalFocusingMethodContextGroup, id);
                    continue;
                }

                throw new InvalidOperationException("Unexpected group type.");
            }

            // If the builder cannot build, the map is null and Invariant makes every conversion
            // throw.
            return builder.CanBuild ? builder.BuildBidirectionalDictionary() : null;
        }

        private static uint Append(BidirectionalDictionaryBuilder<ContextIdentifier, uint> builder, IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, uint dataComponentFirstId)
        {
            uint groupId = phasedArrayConventionalContextGroup.ID;

            foreach (IContext context in phasedArrayConventionalContextGroup.ContextCollection.Values)
            {
                var id = new ContextIdentifier { GroupId = groupId, ContextId = context.ID };
                // The post-increment gives this context the current ID and leaves the next free
                // one to return.
                builder.Add(id, dataComponentFirstId++);
            }

            return dataComponentFirstId;
        }

        private static uint Append(BidirectionalDictionaryBuilder<ContextIdentifier, uint> builder, ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, uint dataComponentFirstId)
        {
            uint groupId = totalFocusingMethodContextGroup.ID;
            foreach (ITotalFocusingMethodContext context in totalFocusingMethodContextGroup.ContextCollection.Values)
            {
                var id = new ContextIdentifier { GroupId = groupId, ContextId = context.ID };
                builder.Add(id, dataComponentFirstId++);
            }

            return dataComponentFirstId;
        }

        private void Invariant()
        {
            if (_businessToDataComponentIdMap == null)
            {
                throw new InvalidOperationException("Cannot convert as no group and no context are currently present in the system.");
            }
        }

        private readonly IContextGroupList _contextGroupList;
        private BidirectionalDictionary<ContextIdentifier, uint> _businessToDataComponentIdMap;
        private AllContextCollectionsObserver _allContextCollectionsObserver;
    }
}
