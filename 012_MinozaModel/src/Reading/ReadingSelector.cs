/*
 * Keeps several lists of reading choices, each entry a choice property over the available reading
 * types, plus one choice property that picks which list is active. State is built from a
 * ReadingSetup, can be overwritten by ApplySetup or SetReadingSelection, and is written back by
 * ExtractSetup, converting between setup enums and model enums with SetupEnumsConverter. Every
 * property is built with a callback that calls the notify action, so edits made here or by users
 * report a setup change. The lists must exist before the selection is built, because the
 * selection's available items are those same list instances.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using System.Linq;
using Enums = Minoza.Model.Setup.Enums;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Reading
{
    internal class ReadingSelector : IReadingSelector, IDisposable
    {
        /// <summary>
        /// The fallback reading. It replaces stored readings that are not available, pads short
        /// setup lists, and replaces FMC_TFM readings in PCI mode.
        /// </summary>
        internal const Enums.ReadingType DefaultReading = Enums.ReadingType.READING_NEW;

        public IChoiceProperty<IObservableReadOnlyList<IChoiceProperty<ReadingType>>> ReadingSelection => _readingSelection;

        /// <summary>
        /// Its shape (number of lists and their lengths) is set only at construction. Later setups
        /// are trimmed or padded to fit it instead of reshaping it.
        /// </summary>
        private readonly LocalObservableList<LocalObservableList<ChoiceProperty<ReadingType>>> _readingLists;
        private readonly ChoiceProperty<IObservableReadOnlyList<IChoiceProperty<ReadingType>>> _readingSelection;
        private readonly Action _notifyModelSetupChanged;

        /// <summary>
        /// Padding used for a missing list when loading a setup. A copy of the list is added,
        /// not the instance itself.
        /// </summary>
        private readonly List<Enums.ReadingType> _defaultReadingList = new List<Enums.ReadingType>()
        {
            DefaultReading,
            DefaultReading,
            DefaultReading,
            DefaultReading,
            DefaultReading,
        };

        /// <summary>
        /// setup.ReadingListId is used directly as an index into the built lists, so it must be a
        /// valid index into setup.Readings.
        /// </summary>
        public ReadingSelector(ReadingSetup setup, Action notifyModelSetupChanged, ICollection<ReadingType> availableReadings)
        {
            if (notifyModelSetupChanged is null)
            {
                throw new ArgumentNullException(nameof(notifyModelSetupChanged));
            }

            if (availableReadings is null)
            {
                throw new ArgumentNullException(nameof(availableReadings));
            }

            _notifyModelSetupChanged = notifyModelSetupChanged;

            // Must run first, because InitializeReadingSelection reads _readingLists.
            InitializeReadingLists(setup, out _readingLists, availableReadings);
            InitializeReadingSelection(setup, out _readingSelection);
        }

        public void SetReadingSelection(IReadOnlyList<IReadOnlyList<ReadingType>> readings, int selectedIndex)
        {
            // Input with a different shape is ignored silently: no reading and no selection
            // changes.
            if (!ListsSizeMatch(readings))
            {
                return;
            }

            SetReadingLists(readings);
            SetReadingListsIndex(selectedIndex);
        }

        public void SetReadingListsIndex(int readingListsIndex)
        {
            // Only two positions are handled. 0 selects the first list and 1 selects the last,
            // which is index 1 when there are two lists. Any other index throws.
            switch (readingListsIndex)
            {
                case 0:
                    _readingSelection.SelectFirst();
                    break;

                case 1:
                    _readingSelection.SelectLast();
                    break;

                default:
                    throw new NotSupportedException("We support only 2 list selection.");
            }
        }

        private bool ListsSizeMatch(IReadOnlyList<IReadOnlyList<ReadingType>> readings)
        {
            var listsMatch = _readingLists.Count == readings.Count;
            // Compares the outer count, then each inner count pairwise. For example, sizes [5,5]
            // against [5,4] give false.
            return listsMatch && !_readingLists.Where((t, i) => t.Count != readings[i].Count).Any();
        }

        private void SetReadingLists(IReadOnlyList<IReadOnlyList<ReadingType>> readings)
        {
            for (var i = 0; i < readings.Count; ++i)
            {
                var sublist = readings[i];
                for (var j = 0; j < sublist.Count; ++j)
                {
                    var reading = sublist[j];
                    // Each assignment goes through the choice property, whose callback calls the
                    // notify action.
                    _readingLists[i][j].Value = reading;
                }
            }
        }

        public void Dispose()
        {
            // Disposes each item, then each inner list, then the outer list, and finally the
            // selection.
            foreach (var readings in _readingLists)
            {
                DisposeReadingList(readings);
            }

            _readingLists.Clear();
            _readingLists.Dispose();

            _readingSelection.Dispose();
        }

        private static void DisposeReadingList(LocalObservableList<ChoiceProperty<ReadingType>> readingList)
        {
            foreach (var item in readingList)
            {
                item.Dispose();
            }

            readingList.Clear();
            readingList.Dispose();
        }

        internal void ApplySetup(ReadingSetup setup)
        {
            // The readings are written before the index is applied. A ReadingListId other than 0
            // or 1 throws only after the lists have already been updated.
            ApplyReadingListSetup(setup);
            SetReadingListsIndex(setup.ReadingListId);
        }

        private void ApplyReadingListSetup(ReadingSetup setup)
        {
            // Passed by ref, the caller's setup.Readings is trimmed or padded in place, so the
            // setup object itself now matches this selector's shape. Readings must not be null
            // here.
            MatchSetupListsSize(ref setup.Readings);

            for (var i = 0; i < setup.Readings.Count; ++i)
            {
                var sublist = setup.Readings[i];
                for (var j = 0; j < sublist.Count; ++j)
                {
                    var reading = sublist[j];
                    _readingLists[i][j].Value = SetupEnumsConverter.Convert(reading);
                }
            }
        }

        /// <summary>
        /// Example with a shape of two lists of five: a setup with lists of 3, 7 and 2 items loses
        /// its third list. The first is then padded with two DefaultReading values and the second
        /// is cut to five.
        /// </summary>
        private void MatchSetupListsSize(ref List<List<Enums.ReadingType>> setupReadings)
        {
            while (setupReadings.Count > _readingLists.Count)
            {
                setupReadings.RemoveAt(setupReadings.Count - 1);
            }

            while (setupReadings.Count < _readingLists.Count)
            {
                // Each added list is a separate copy of the default list, so the padding below
                // changes only that copy.
                setupReadings.Add(new List<Enums.ReadingType>(_defaultReadingList));
            }

            // After the outer loops, both counts are equal, so _readingLists[i] is valid for every
            // i.
            for (var i = 0; i < setupReadings.Count; ++i)
            {
                while (setupReadings[i].Count > _readingLists[i].Count)
                {
                    setupReadings[i].RemoveAt(setupReadings[i].Count - 1);
                }

                while (setupReadings[i].Count < _readingLists[i].Count)
                {
                    setupReadings[i].Add(DefaultReading);
                }
            }
        }

        internal ReadingSetup ExtractSetup()
        {
            return new ReadingSetup()
            {
                Readings = ExtractReadingListsSetup(),
                ReadingListId = ExtractReadingListIdSetup(),
            };
        }

        private List<List<Enums.ReadingType>> ExtractReadingListsSetup()
        {
            var result = new List<List<Enums.ReadingType>>();

            foreach (var readingList in _readingLists)
            {
                // Converts back to setup enums, keeping list order and positions, so ApplySetup
                // can restore the same shape.
                var settingsMeasureGroups = readingList.Select(reading => SetupEnumsConverter.Convert(reading.Value)).ToList();
                result.Add(settingsMeasureGroups);
            }

            return result;
        }

        private int ExtractReadingListIdSetup()
        {
            // Compares by reference, because the selection's value is one of the list instances
            // themselves. The returned position is what ApplySetup later feeds to
            // SetReadingListsIndex.
            for (int i = 0; i < _readingSelection.AvailableValues.Count; i++)
            {
                if (_readingSelection.AvailableValues[i] == _readingSelection.Value)
                {
                    return i;
                }
            }

            throw new InvalidOperationException("Selection must be part of available values");
        }

        private void InitializeReadingLists(ReadingSetup setup, out LocalObservableList<LocalObservableList<ChoiceProperty<ReadingType>>> readingLists,
            ICollection<ReadingType> availableReadings)
        {
            // The cast picks the constructor overload that takes a notification lock, passing no
            // lock.
            readingLists = new LocalObservableList<LocalObservableList<ChoiceProperty<ReadingType>>>((INotificationLock)null);
            // A null setup or null Readings leaves the outer list empty.
            if (setup?.Readings is null)
            {
                return;
            }

            foreach (var readingList in setup.Readings)
            {
                var readings = CreateReadingList(readingList, availableReadings);
                readingLists.Add(readings);
            }
        }

        private LocalObservableList<ChoiceProperty<ReadingType>> CreateReadingList(IEnumerable<Enums.ReadingType> setupReadingList,
            IEnumerable<ReadingType> availableReadingTypes)
        {
            var result = new LocalObservableList<ChoiceProperty<ReadingType>>((INotificationLock)null);

            foreach (var setupReadingItem in setupReadingList)
            {
                var readingProperty = CreateReadingProperty(availableReadingTypes, setupReadingItem);
                result.Add(readingProperty);
            }

            return result;
        }

        private ChoiceProperty<ReadingType> CreateReadingProperty(IEnumerable<ReadingType> availableItems, Enums.ReadingType setupReading)
        {
            var desiredReadingType = SetupEnumsConverter.Convert(setupReading);
            // A stored reading that is not in the available set becomes the default. The default
            // itself is not checked against the available set.
            var selectedReadingType = availableItems.Contains(desiredReadingType)
                ? desiredReadingType
                : SetupEnumsConverter.Convert(DefaultReading);

            var choiceProperty = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<ReadingType>()
                .SetAvailableItems(availableItems)
                .SetValue(selectedReadingType)
                .SetCallback((type, previous) => _notifyModelSetupChanged())
                .BuildResult("ReadingSelection_Reading_Property");

            return choiceProperty;
        }

        private void InitializeReadingSelection(ReadingSetup setup, out ChoiceProperty<IObservableReadOnlyList<IChoiceProperty<ReadingType>>> readingSelection)
        {
            readingSelection = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<IObservableReadOnlyList<IChoiceProperty<ReadingType>>>()
                .SetAvailableItems(_readingLists)
                .SetValue(_readingLists[setup.ReadingListId])
                .SetCallback((list, previous) => _notifyModelSetupChanged())
                .BuildResult("ReadingSelection_Property");
        }

        public void AdjustReadingsForTfmMode(TfmMode tfmMode)
        {
            // Only PCI mode changes anything; other modes leave every reading as it is.
            if (tfmMode != TfmMode.Pci)
            {
                return;
            }

            for (var i = 0; i < _readingLists.Count; i++)
            {
                var sublist = _readingLists[i];
                for (var j = 0; j < sublist.Count; ++j)
                {
                    var reading = sublist[j];
                    // FMC_TFM entries in every list, not just the selected one, are reset to the
                    // default, and each reset triggers the notify callback.
                    if (reading.Value == ReadingType.FMC_TFM)
                    {
                        reading.Value = SetupEnumsConverter.Convert(DefaultReading);
                    }
                }
            }
        }
    }
}
