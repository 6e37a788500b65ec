using System;
using System.Collections.Generic;

using BaseUtil.Net.Collections;

using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Observable list of the context groups of a device.
    /// </summary>
    public interface IContextGroupList : IReadonlyGroups, IObservableReadOnlyList<IContextGroup>
    {
        /// <summary>
        /// Creates a context group.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="probeAssemblyIdentifier">Probe assembly the group is connected to.</param>
        /// <param name="groupTechnology">Technology of the group.</param>
        /// <returns>The created group.</returns>
        IContextGroup CreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, Technology groupTechnology);

        /// <summary>
        /// Creates a context group.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="probeAssemblyIdentifier">Probe assembly the group is connected to.</param>
        /// <param name="groupTechnology">Technology of the group.</param>
        /// <param name="configureDefaultLaws">Whether default laws are configured.</param>
        /// <returns>The created group.</returns>
        IContextGroup CreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, Technology groupTechnology, bool configureDefaultLaws);

        /// <summary>
        /// Creates a context group from an existing one.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="probeAssemblyIdentifier">Probe assembly the group is connected to.</param>
        /// <param name="contextGroup">Group to clone.</param>
        /// <returns>The created group.</returns>
        IContextGroup CreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, IContextGroup contextGroup);

        /// <summary>
        /// Removes a group.
        /// </summary>
        /// <param name="groupId">Identifier of the group to remove.</param>
        void RemoveGroup(uint groupId);

        /// <summary>
        /// Checks if a default group of the given technology can be created.
        /// </summary>
        /// <param name="groupTechnology">Technology of the group.</param>
        /// <param name="failedValidationTypes">Validations that failed.</param>
        /// <returns>True if the group can be created.</returns>
        bool CanCreateDefaultGroup(Technology groupTechnology, out IList<ValidationType> failedValidationTypes);

        /// <summary>
        /// Checks if a group can be cloned.
        /// </summary>
        /// <param name="sourceContextGroup">Group to clone.</param>
        /// <param name="failedValidationTypes">Validations that failed.</param>
        /// <returns>True if the group can be cloned.</returns>
        bool CanCloneGroup(IContextGroup sourceContextGroup, out IList<ValidationType> failedValidationTypes);

        /// <summary>
        /// Checks if groups can be cloned.
        /// </summary>
        /// <param name="sourceContextGroups">Groups to clone.</param>
        /// <param name="failedValidationTypes">Validations that failed.</param>
        /// <returns>True if the groups can be cloned.</returns>
        bool CanCloneGroups(IReadOnlyList<IContextGroup> sourceContextGroups, out IList<ValidationType> failedValidationTypes);

        /// <summary>
        /// Gets the groups of the given type.
        /// </summary>
        /// <typeparam name="T">Type of the groups.</typeparam>
        /// <returns>The groups of type <typeparamref name="T"/>.</returns>
        IEnumerable<T> FilterByType<T>() where T : IContextGroup;

        /// <summary>
        /// Gets the group of the given type and identifier.
        /// </summary>
        /// <typeparam name="T">Type of the group.</typeparam>
        /// <param name="groupId">Identifier of the group.</param>
        /// <returns>The group.</returns>
        T GetContextGroupWithType<T>(uint groupId) where T : IContextGroup;

        /// <summary>
        /// Tries to get the group of the given type and identifier.
        /// </summary>
        /// <typeparam name="T">Type of the group.</typeparam>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="outGroup">The group when found.</param>
        /// <returns>True if the group was found.</returns>
        bool TryGetContextGroup<T>(uint groupId, out T outGroup) where T : IContextGroup;

        /// <summary>
        /// Gets the groups connected to a probe assembly.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Probe assembly identifier.</param>
        /// <returns>The groups connected to the probe assembly.</returns>
        IEnumerable<IContextGroup> GetByConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Gets the groups of a technology.
        /// </summary>
        /// <param name="groupTechnology">Technology of the groups.</param>
        /// <returns>The groups of the technology.</returns>
        IEnumerable<IContextGroup> GetByGroupTechnology(Technology groupTechnology);

        /// <summary>
        /// Sets the delegate called when a group is unregistered.
        /// </summary>
        /// <param name="unregDelegate">Delegate to call.</param>
        void SetUnregisterGroupDelegate(Action<IContextGroup> unregDelegate);

        /// <summary>
        /// Checks if a number of groups of a formation type can be added.
        /// </summary>
        /// <param name="groupsToAdd">Number of groups to add.</param>
        /// <param name="formationType">Formation type of the groups.</param>
        /// <returns>True if the groups can be added.</returns>
        bool CanAddNGroupsOfType(int groupsToAdd, FormationType formationType);

        /// <summary>
        /// Checks if the context quantity is valid.
        /// </summary>
        /// <param name="contextQuantity">Context quantity.</param>
        /// <returns>True if valid.</returns>
        bool IsValidContextQuantities(int contextQuantity);

        /// <summary>
        /// Checks if the context quantity per group is valid.
        /// </summary>
        /// <param name="contextQuantity">Context quantity.</param>
        /// <returns>True if valid.</returns>
        bool IsValidContextQuantityPerGroup(int contextQuantity);

        /// <summary>
        /// Sets the object removing groups from alarms.
        /// </summary>
        /// <param name="alarmGroupsRemover">Alarm groups remover.</param>
        void SetAlarmGroupsRemover(IAlarmGroupsRemover alarmGroupsRemover);

        /// <summary>
        /// Applies the law files of the groups.
        /// </summary>
        /// <param name="lawFiles">Law files by group identifier.</param>
        void ApplyLawFilesSetup(IReadOnlyDictionary<uint, byte[]> lawFiles);

        /// <summary>
        /// Extracts the law files of the groups.
        /// </summary>
        /// <returns>Law files by group identifier.</returns>
        IReadOnlyDictionary<uint, byte[]> ExtractLawFilesSetup();
    }
}
