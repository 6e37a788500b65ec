using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Position
{
    /// <summary>
    /// Default implementation of <see cref="IInternalPositionCollection"/> interface.
    /// </summary>
    internal class PositionCollection : IInternalPositionCollection
    {
        /// <summary>
        /// Internal group collection.
        /// </summary>
        private readonly IReadOnlyList<IInternalGroup> _internalGroupCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionCollection"/> class.
        /// </summary>
        /// <param name="internalGroupCollection">Internal group collection.</param>
        /// <exception cref="ArgumentNullException">Parameter null.</exception>
        public PositionCollection(IReadOnlyList<IInternalGroup> internalGroupCollection)
        {
            if (internalGroupCollection == null)
            {
                throw new ArgumentNullException(nameof(internalGroupCollection));
            }

            _internalGroupCollection = internalGroupCollection;
        }

        /// <summary>
        /// Gets all positions in present in the position collection with a given axis type and position type.
        /// </summary>
        /// <param name="axisType">Type of the axis position to search.</param>
        /// <param name="positionType">Type of the position to search.</param>
        /// <returns>Found positions with search criteria.</returns>
        public IReadOnlyList<Position> GetPositions(AxisType axisType, PositionType positionType)
        {
            // Positions are appended group by group in collection order; an empty collection
            // yields an empty list, never null.
            var positions = new List<Position>();

            foreach (var group in _internalGroupCollection)
            {
                var groupPositions = group.PositionList.GetPositions(axisType, positionType);
                positions.AddRange(groupPositions);
            }

            return positions;
        }

        /// <summary>
        /// Gets all positions in present in the position collection with a given axis, position types and group technology.
        /// </summary>
        /// <param name="axisType">Type of the axis position to search.</param>
        /// <param name="positionType">Type of the probe partitioning position to search.</param>
        /// <param name="groupTechnology">Technology type of the group to extract positions from.</param>
        /// <returns>Found positions with search criteria.</returns>
        public IReadOnlyList<Position> GetPositions(AxisType axisType, PositionType positionType, Technology groupTechnology)
        {
            var positions = new List<Position>();

            // Groups are compared by their current technology value when this runs, so a group
            // that switches technology moves in or out of the result.
            var groups = _internalGroupCollection.Where(group => group.GroupTechnology.Value == groupTechnology);

            foreach (var group in groups)
            {
                var groupPositions = group.PositionList.GetPositions(axisType, positionType);
                positions.AddRange(groupPositions);
            }

            return positions;
        }

        /// <summary>
        /// Gets all positions in present in the position collection with a given axis type, position type and group id.
        /// </summary>
        /// <param name="axisType">Type of the axis position to search.</param>
        /// <param name="positionType">Type of the position to search.</param>
        /// <param name="groupId">Group Id of the group on which positions are searched.</param>
        /// <returns>Found positions with search criteria.</returns>
        public IReadOnlyList<Position> GetPositions(AxisType axisType, PositionType positionType, int groupId)
        {
            var positions = new List<Position>();

            // SingleOrDefault throws if two groups share the ID; a missing ID gives an empty list
            // rather than an error.
            var group = _internalGroupCollection.SingleOrDefault(g => (int)g.ID == groupId);

            if (group != null)
            {
                var groupPositions = group.PositionList.GetPositions(axisType, positionType);
                positions.AddRange(groupPositions);
            }

            return positions;
        }
    }
}
