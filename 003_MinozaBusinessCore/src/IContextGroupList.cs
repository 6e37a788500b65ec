using System;
using System.Collections.Generic;

using BaseUtil;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;

using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Ordered, observable list of all groups, with creation and removal operations.
    /// </summary>
    public interface IContextGroupList : IReadonlyGroups, IObservableReadOnlyList<IContextGroup>
    {
        /// <summary>
        /// Create a new context group with the identifier and technology provided.
        /// </summary>
        /// <param name="groupId">New group Id</param>
        /// <param name="connectorIdentifier">Connector the group is attached to</param>
        /// <param name="groupTechnology">Group technology</param>
        /// <returns></returns>
        IContextGroup CreateContextGroup(uint groupId, ConnectorIdentifier connectorIdentifier, Technology groupTechnology);

        /// <summary>
        /// Clone a context group and creates a new one with the identifier provided.
        /// </summary>
        /// <param name="groupId">New group Id</param>
        /// <param name="connectorIdentifier">Connector the group is attached to</param>
        /// <param name="contextGroup">The group to clone</param>
        /// <returns></returns>
        IContextGroup CreateContextGroup(uint groupId, ConnectorIdentifier connectorIdentifier, IContextGroup contextGroup);

        /// <summary>
        /// Removes the group with this ID from the list.
        /// </summary>
        void RemoveGroup(uint groupId);

        /// <summary>
        /// Call before creating a group. The out list says which validations would fail.
        /// </summary>
        bool CanCreateDefaultGroup(Technology groupTechnology, out IList<ValidationType> failedValidationTypes);
        bool CanCloneGroup(IContextGroup sourceContextGroup, out IList<ValidationType> failedValidationTypes);
        /// <summary>
        /// Validates a set of groups together, because limits such as context totals apply to the
        /// combination.
        /// </summary>
        bool CanCloneGroups(IReadOnlyList<IContextGroup> sourceContextGroups, out IList<ValidationType> failedValidationTypes);

        IEnumerable<T> FilterByType<T>() where T : IContextGroup;
        /// <summary>
        /// Typed lookup of a group by ID. Prefer TryGetContextGroup when the group may be absent.
        /// </summary>
        T GetContextGroupWithType<T>(uint groupId) where T : IContextGroup;

        /// <summary>
        /// Returns false when the group is missing or is not of type T.
        /// </summary>
        bool TryGetContextGroup<T>(uint groupId, out T outGroup) where T : IContextGroup;

        IEnumerable<IContextGroup> GetByConnector(ConnectorIdentifier connectorIdentifier);

        IEnumerable<IContextGroup> GetByGroupTechnology(Technology groupTechnology);

        /// <summary>
        /// Delegate called when a group is unregistered.
        /// </summary>
        void SetUnregisterGroupDelegate(Action<IContextGroup> unregDelegate);
        
        /// <summary>
        /// Determines if n groups of determined formation type can be added, 
        /// considering other validations as context quantities and others
        /// </summary>
        /// <param name="groupsToAdd">quantity of groups to add</param>
        /// <param name="formationType"></param>
        /// <returns>True if can add groups of identified context quantity for desired type</returns>
        bool CanAddNGroupsOfType(int groupsToAdd, FormationType formationType);

        /// <summary>
        /// Validates a total context quantity across all groups.
        /// </summary>
        bool IsValidContextQuantities(int contextQuantity);
        /// <summary>
        /// Validates the context quantity of a single group.
        /// </summary>
        bool IsValidContextQuantityPerGroup(int contextQuantity);
    }
}
