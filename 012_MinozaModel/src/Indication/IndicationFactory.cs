namespace Minoza.Model.Indication
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Collections;
    using global::Minoza.Model.Reading;
    using global::Minoza.Model.UltrasoundTechnology;

    /// <summary>
    /// Builds indications from the groups and the active readings. The entries are copies of the
    /// readings at creation time, so an indication does not follow later cycles.
    /// </summary>
    /// <remarks>
    /// Has the members of IIndicationFactory, whose file is out of the build for now.
    /// </remarks>
    internal sealed class IndicationFactory : IIndicationFactory
    {
        private readonly IInternalGroups _groups;
        private readonly IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> _activeReadings;
        private readonly IReadingSource _readingSource;

        public IndicationFactory(IInternalGroups groups,
                                 IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> activeReadings,
                                 IReadingSource readingSource)
        {
            _groups = groups ?? throw new ArgumentNullException(nameof(groups));
            _activeReadings = activeReadings ?? throw new ArgumentNullException(nameof(activeReadings));
            _readingSource = readingSource ?? throw new ArgumentNullException(nameof(readingSource));
        }

        /// <summary>
        /// Records an indication on the current group.
        /// </summary>
        public Indication Create(IndicationIdentifier id)
        {
            var group = _groups.GetCurrentGroup() ?? throw new InvalidOperationException("There is no current group.");
            return Create(id, group.ID);
        }

        /// <summary>
        /// The active readings are those of the current group, so an indication recorded on
        /// another group has no entries.
        /// </summary>
        public Indication Create(IndicationIdentifier id, uint groupIdentifier)
        {
            var group = _groups.GetGroup(groupIdentifier) ?? throw new InvalidOperationException($"Group id {groupIdentifier} not found.");
            var groupInformation = new GroupInformation(group.ID, group.AutoName.Value, group.UserName);

            var currentGroup = _groups.GetCurrentGroup();
            var entries = currentGroup != null && currentGroup.ID == group.ID
                ? CreateEntries(group)
                : new List<IndicationEntry>();

            return new Indication(id, groupInformation, entries);
        }

        /// <summary>
        /// One entry per reading type, in the order of the reading lists; a type present in
        /// several lists is recorded once.
        /// </summary>
        private List<IndicationEntry> CreateEntries(IInternalGroup group)
        {
            var entries = new List<IndicationEntry>();
            var recordedTypes = new HashSet<EntryType>();
            var propertyFactory = new ReadingPropertyFactory(group);

            foreach (var readingList in _activeReadings)
            {
                foreach (var reading in readingList)
                {
                    var entryType = EntryType.Create(reading.Type);
                    if (!recordedTypes.Add(entryType))
                    {
                        continue;
                    }

                    var definition = _readingSource.GetReadingDefinition(reading.Type, technology: group.GroupTechnology.Value);
                    var property = propertyFactory.Create(reading.Type, reading.SourceValue, definition, null);
                    entries.Add(new IndicationEntry(entryType, reading.Status.Value, false, property, reading.Caption.Value));
                }
            }

            return entries;
        }
    }
}
