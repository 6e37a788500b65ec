/*
 * Holds a private copy of the reading types chosen for each reading list and applies edits to it.
 * It can then copy the lists to every group of the same kind as the current group, and finally
 * asks the configurator to rebuild the current readings. The constructor takes the first copy from
 * the current group's reading selection. SynchronizeLocalListWithGroup reloads that copy later
 * without pushing it anywhere or reconfiguring. Groups are sorted into TFM, PCI, PA, UT and TOFD
 * by technology and mode, and only that category decides which groups receive the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading
{
    internal class ReadingsSetter : IReadingsSetter
    {
        private readonly IInternalGroups _groups;
        /// <summary>
        /// Outer list holds the reading lists, and each inner list holds the reading types of one
        /// list. Every setter edits or replaces this before anything is pushed.
        /// </summary>
        private readonly List<List<ReadingType>> _readingTypeList;
        private readonly IReadingsConfigurator _readingsConfigurator;

        internal ReadingsSetter(IReadingsConfigurator readingConfigurator, IInternalGroups groups)
        {
            _readingTypeList = new List<List<ReadingType>>();

            _groups = groups;
            _readingsConfigurator = readingConfigurator;

            var lists = GetReadingListsFromGroup(_groups.CurrentSelection.Value);
            ValidateListOfList(lists);
            SetLocalReadings(lists, _readingTypeList);
        }

        public void SetCurrentReading(ReadingType readingType, int listIndex, int readingIndex)
        {
            // For example, with two lists of four readings, (1, 3) is accepted, (1, 4) throws
            // IndexOutOfRangeException and (-1, 0) throws ArgumentOutOfRangeException.
            ValidateReadingIndex(listIndex, readingIndex);

            _readingTypeList[listIndex][readingIndex] = readingType;

            UpdateGroupReadingsAndConfigureActiveReadings(true);
        }

        public void SetCurrentReadings(IReadOnlyList<IReadOnlyList<ReadingType>> readings)
        {
            UpdateInternalList(readings);

            UpdateGroupReadingsAndConfigureActiveReadings(true);
        }

        /// <summary>
        /// Updates only the local copy and reconfigures; no group receives the new lists.
        /// </summary>
        public void SetCurrentReadingsWithoutSynchronization(IReadOnlyList<IReadOnlyList<ReadingType>> readings)
        {
            UpdateInternalList(readings);

            UpdateGroupReadingsAndConfigureActiveReadings(false);
        }

        internal void SynchronizeLocalListWithGroup()
        {
            var lists = GetReadingListsFromGroup(_groups.CurrentSelection.Value);
            UpdateInternalList(lists);
        }

        private void UpdateGroupReadingsAndConfigureActiveReadings(bool synchronizeWithOtherGroups)
        {
            if (synchronizeWithOtherGroups)
            {
                SynchronizeReadingSelection();
            }

            // Runs in both cases; when synchronizing, it comes after the lists have been pushed to
            // the groups.
            _readingsConfigurator.ConfigureCurrentReadings();
        }

        private static IReadOnlyList<IReadOnlyList<ReadingType>> GetReadingListsFromGroup(IGroup group)
        {
            // Turns each available reading list into a plain list of the reading types held in its
            // values.
            return group.Readings.ReadingSelection.AvailableValues.Select(readingList => readingList.Select(reading => reading.Value).ToList())
                                                                  .ToList();
        }

        private void ValidateReadingIndex(int listIndex, int readingIndex)
        {
            if (listIndex < 0)
            {
                throw new ArgumentOutOfRangeException("listIndex");
            }

            if (readingIndex < 0)
            {
                throw new ArgumentOutOfRangeException("readingIndex");
            }

            if (listIndex >= _readingTypeList.Count)
            {
                throw new IndexOutOfRangeException("List index is out of range.");
            }

            if (readingIndex >= _readingTypeList[listIndex].Count)
            {
                throw new IndexOutOfRangeException("Reading index is out of range.");
            }
        }

        private void UpdateInternalList(IReadOnlyList<IReadOnlyList<ReadingType>> readings)
        {
            // Validation runs before SetLocalReadings clears the local copy, so rejected input
            // leaves the previous lists intact.
            ValidateListOfList(readings);

            SetLocalReadings(readings, _readingTypeList);
        }

        private static void SetLocalReadings(IEnumerable<IReadOnlyList<ReadingType>> newReadings, List<List<ReadingType>> localReadings)
        {
            localReadings.Clear();
            // ToList makes new inner lists, so later edits through SetCurrentReading do not change
            // the caller's lists.
            localReadings.AddRange(newReadings.Select(list => list.ToList()));
        }

        private static void ValidateListOfList(IReadOnlyList<IReadOnlyList<ReadingType>> readingLists)
        {
            if (readingLists == null)
            {
                throw new ArgumentNullException("readingLists");
            }

            if (readingLists.Any(list => list == null))
            {
                throw new ArgumentException("List of readings cannot be null.");
            }
        }

        private void SynchronizeReadingSelection()
        {
            // The current group is included in the loop because it matches its own category. Each
            // matching group gets the same lists and the configurator's current list index.
            var currentGroupCategory = GetGroupCategory(_groups.CurrentSelection.Value);

            foreach (var group in _groups.CurrentSelection.AvailableValues)
            {
                if (GetGroupCategory(group) == currentGroupCategory)
                {
                    group.Readings.SetReadingSelection(_readingTypeList, _readingsConfigurator.CurrentReadingListIndex.Value);
                }
            }
        }

        private static GroupCategory GetGroupCategory(IGroup group)
        {
            switch (group.GroupTechnology.Value)
            {
                case Technology.ConventionalUltrasound:
                    // A conventional group counts as TOFD for any inspection technique other than
                    // Standard. A full matrix capture group counts as PCI for any TFM mode other
                    // than DelayAndSum.
                    if (group.FormationSettings.Conventional.Value.InspectionTechnique.Value != UltrasoundTechnology.SingleElement.InspectionTechnique.Standard)
                    {
                        return GroupCategory.TOFD;
                    }
                    return GroupCategory.UT;

                case Technology.FullMatrixCaptureUltrasound:
                    if (group.TfmMode != UltrasoundTechnology.TotalFocusingMethod.TfmMode.DelayAndSum)
                    {
                        return GroupCategory.PCI;
                    }
                    return GroupCategory.TFM;

                case Technology.PhasedArrayUltrasound:
                    return GroupCategory.PA;

                // Any group with another technology, the current one or one met in the loop,
                // throws; groups already updated earlier in the loop keep the new lists.
                default:
                    throw new Exception("Current group technology is not known.");
            }
        }

        /// <summary>
        /// The values are used only for equality in SynchronizeReadingSelection.
        /// </summary>
        private enum GroupCategory
        {
            TFM = 0,
            PCI = 1,
            PA = 2,
            UT = 3,
            TOFD = 4
        }
    }
}
