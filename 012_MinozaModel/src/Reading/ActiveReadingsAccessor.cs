/*
 * Keeps a local choice of reading list in step with the configurator's current list index, in both
 * directions. It also mirrors the configurator's active readings into local observable lists. The
 * constructor wraps each initial list of ActiveReading in a local list, builds the selection over
 * those lists starting at the configurator's index, and then subscribes to the configurator's
 * index and selection events. Dispose removes both handlers before it disposes the selection and
 * the lists. Both directions share the _isChanging flag, so a change made by one handler is not
 * echoed back by the other.
 */
using System;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Reading
{
    internal class ActiveReadingsAccessor : IActiveReadingsAccessor, IDisposable
    {
        /// <summary>
        /// Set while one direction is writing to the other side. The handler fired by that write
        /// sees the flag and returns at once, so the selection callback and the index handler
        /// cannot call each other in a loop.
        /// </summary>
        private bool _isChanging;

        private readonly ChoiceProperty<IObservableReadOnlyList<IReading>> _selection;
        /// <summary>
        /// Holds one local list per active reading list. These same list objects are the
        /// selection's available items, so the selected value can be matched against them by
        /// reference.
        /// </summary>
        private readonly ObservableList<ObservableList<IInternalReading>> _currentReadings;

        private readonly IReadingsConfigurator _readingConfigurator;

        public IChoiceProperty<IObservableReadOnlyList<IReading>> Selection { get { return _selection; } }
        public IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> CurrentReadings { get { return _currentReadings; } }

        public ActiveReadingsAccessor(IReadingsConfigurator readingConfigurator, IEnumerable<ObservableList<ActiveReading>> initialActiveReadings)
        {
            if (readingConfigurator == null)
            {
                throw new ArgumentNullException("readingConfigurator");
            }

            if (initialActiveReadings == null)
            {
                throw new ArgumentNullException("initialActiveReadings");
            }

            _readingConfigurator = readingConfigurator;

            // Must run before InitializeSelection, because InitializeSelection reads the
            // _currentReadings field, not a parameter, for its available items and starting value.
            InitializeCurrentReadings(out _currentReadings, initialActiveReadings);
            // The configurator's index must be a valid position in the lists built above, because
            // it is used to pick the starting value.
            InitializeSelection(out _selection, _readingConfigurator.CurrentReadingListIndex.Value);

            _readingConfigurator.CurrentReadingListIndex.PropertyChanged += OnReadingListIndexChanged;
            _readingConfigurator.CurrentReadingSelectionChanged += OnCurrentReadingSelectionChanged;
        }

        public void Dispose()
        {
            _readingConfigurator.CurrentReadingListIndex.PropertyChanged -= OnReadingListIndexChanged;
            _readingConfigurator.CurrentReadingSelectionChanged -= OnCurrentReadingSelectionChanged;

            _selection.Dispose();
            _currentReadings.Dispose();
        }

        private static void InitializeCurrentReadings(out ObservableList<ObservableList<IInternalReading>> currentReadings, IEnumerable<ObservableList<ActiveReading>> sourceReadings)
        {
            currentReadings = new LocalObservableList<ObservableList<IInternalReading>>(sourceReadings.Select(list => new LocalObservableList<IInternalReading>(list)));
        }

        private void InitializeSelection(out ChoiceProperty<IObservableReadOnlyList<IReading>> selection, int listIndex)
        {
            selection = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<IObservableReadOnlyList<IReading>>().SetAvailableItems(_currentReadings)
                                                                                           .SetValue(_currentReadings[listIndex])
                                                                                           .SetCallback(LocalSelectionChanged)
                                                                                           .BuildResult("Selection_Property");
        }

        private void LocalSelectionChanged(IObservableReadOnlyList<IReading> readings, IObservableReadOnlyList<IReading> previousValue)
        {
            if (_isChanging)
            {
                return;
            }

            _isChanging = true;
            // Maps the chosen list back to an index by reference. The first list gives 0 and any
            // other list gives 1, so only two lists can be told apart; choosing the second list
            // sets the index to 1.
            _readingConfigurator.CurrentReadingListIndex.Value = (readings == _currentReadings.First()) ? 0 : 1;
            _isChanging = false;
        }

        private void OnReadingListIndexChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_isChanging || e.PropertyName != "Value")
            {
                return;
            }

            _isChanging = true;
            // With two lists, SelectFirst and SelectLast pick positions 0 and 1. Any other index
            // is rejected.
            switch (_readingConfigurator.CurrentReadingListIndex.Value)
            {
                case 0: _selection.SelectFirst();
                    break;
                case 1: _selection.SelectLast();
                    break;
                default: throw new ArgumentOutOfRangeException("Index", _readingConfigurator.CurrentReadingListIndex.Value, "Only two lists are supported.");
            }
            _isChanging = false;
        }

        private void OnCurrentReadingSelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Each local list is paired by position with a configurator list, so the counts must
            // agree before any Swap runs. The event arguments are not used.
            if (_currentReadings.Count != _readingConfigurator.ActiveReadings.Count)
            {
                throw new InvalidOperationException("reading lists must match");
            }

            for (int i = 0; i < _currentReadings.Count; i++)
            {
                _currentReadings[i].Swap(_readingConfigurator.ActiveReadings[i]);
            }
        }
    }
}
