/*
 * Snapshots the value of every C-scan data source of every group at construction, keyed by the
 * group ID and the source index. Restore later writes those values back through the same keys,
 * iterating the same groups collection again.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Tool
{
    internal class GroupsRestorer : IStateRestorer
    {
        private readonly Dictionary<Tuple<uint, int>, CScanDataSource> _cscanDataSourcesPerGroupId;
        private readonly IGroups _groups;

        public GroupsRestorer(IGroups groups)
        {
            _cscanDataSourcesPerGroupId = new Dictionary<Tuple<uint, int>, CScanDataSource>();
            _groups = groups;

            SaveGroupsCScanDataSources(groups);
        }

        public void Restore()
        {
            RestoreGroupsCScanDataSources();
        }

        private void SaveGroupsCScanDataSources(IGroups groups)
        {
            foreach (IGroup group in groups)
            {
                for (int dataSourceIndex = 0; dataSourceIndex < group.CScanDataSources.Count; dataSourceIndex++)
                {
                    // Tuple keys compare by value. Two groups with the same ID, or a source that
                    // appears twice, make Add throw ArgumentException.
                    _cscanDataSourcesPerGroupId.Add(new Tuple<uint, int>(group.ID, dataSourceIndex),
                        group.CScanDataSources[dataSourceIndex].Value);
                }
            }
        }

        private void RestoreGroupsCScanDataSources()
        {
            foreach (IGroup group in _groups)
            {
                for (int dataSourceIndex = 0; dataSourceIndex < group.CScanDataSources.Count; dataSourceIndex++)
                {
                    // A group or data source index that was absent at snapshot time has no key, so
                    // the indexer throws KeyNotFoundException.
                    group.CScanDataSources[dataSourceIndex].Value = _cscanDataSourcesPerGroupId[new Tuple<uint, int>(group.ID, dataSourceIndex)];
                }
            }
        }
    }
}
