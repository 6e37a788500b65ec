using System;

using BaseUtil.Net;

using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Utils;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Maps each (group, row) pair of the total focusing method groups to a dense data-layer index
    /// and back. A group has one row per depth offset of its computation zone. The whole map is
    /// rebuilt whenever the groups or a group's row count change.
    /// </summary>
    internal sealed class BusinessToDataComponentRowIdentifierConverter : IRowIdConverter, IDisposable
    {
        private IContextGroupList _contextGroupList;
        private BidirectionalDictionary<RowIdentifier, uint> _businessToDataComponentIdMap;
        private AllRowCollectionsObserver _allRowCollectionsObserver;

        public BusinessToDataComponentRowIdentifierConverter(IContextGroupList contextGroupList)
        {
            Swap(contextGroupList);
        }

        /// <summary>
        /// Follows another group list from now on and rebuilds the map from it.
        /// </summary>
        public void Swap(IContextGroupList contextGroupList)
        {
            ReleaseRowObserver();
            _contextGroupList = contextGroupList;
            _allRowCollectionsObserver = new AllRowCollectionsObserver(_contextGroupList, OnRowCollectionChanged);
            UpdateMap();
        }

        public void UpdateMap()
        {
            _businessToDataComponentIdMap = CreateMap(_contextGroupList);
        }

        public uint ToDataComponent(RowIdentifier rowIdentifier)
        {
            Invariant();
            return _businessToDataComponentIdMap[rowIdentifier];
        }

        public uint ToDataComponent(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, uint rowId)
        {
            return ToDataComponent(totalFocusingMethodContextGroup.ID, rowId);
        }

        public uint ToDataComponent(uint groupId, uint rowId)
        {
            return ToDataComponent(new RowIdentifier { GroupId = groupId, RowId = rowId });
        }

        public RowIdentifier FromDataComponent(uint rowIdentifier)
        {
            Invariant();
            return _businessToDataComponentIdMap[rowIdentifier];
        }

        public void Dispose()
        {
            ReleaseRowObserver();
        }

        private void OnRowCollectionChanged(AllRowCollectionsObserver.RowCollectionChangedEventArgs rowCollectionChangedEventArgs)
        {
            UpdateMap();
        }

        private void ReleaseRowObserver()
        {
            _allRowCollectionsObserver?.Dispose();
            _allRowCollectionsObserver = null;
        }

        /// <summary>
        /// The counter runs across groups: two rows in group 0 then three in group 2 give 0, 1 and
        /// 2, 3, 4. Phased array groups have no rows.
        /// </summary>
        private static BidirectionalDictionary<RowIdentifier, uint> CreateMap(IContextGroupList contextGroupList)
        {
            var builder = new BidirectionalDictionaryBuilder<RowIdentifier, uint>();
            uint id = 0;

            foreach (IContextGroup group in contextGroupList)
            {
                switch (group)
                {
                    case IPhasedArrayConventionalContextGroup _:
                        break;
                    case ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup:
                        int rowCount = totalFocusingMethodContextGroup.ComputationZone.DepthOffsetCount.Value;
                        for (uint rowId = 0; rowId < rowCount; rowId++)
                        {
                            builder.Add(new RowIdentifier { GroupId = group.ID, RowId = rowId }, id++);
                        }
                        break;
                    default:
                        throw new InvalidOperationException("Unexpected group type.");
                }
            }

            // Without any row the map is null, which Invariant reports on each conversion.
            return builder.CanBuild ? builder.BuildBidirectionalDictionary() : null;
        }

        private void Invariant()
        {
            if (_businessToDataComponentIdMap == null)
            {
                throw new InvalidOperationException("Cannot convert as no total focusing method row is currently present in the system.");
            }
        }
    }
}
