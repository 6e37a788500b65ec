using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Wraps one choice property whose selectable items are a swappable list of C-scan data
    /// sources, and remembers a selection lost when the list changes.
    /// </summary>
    public sealed class CscanDataSourceChoice : IDisposable
    {
        private readonly ChoiceProperty<CScanDataSource> _choiceProperty;
        public IChoiceProperty<CScanDataSource> ChoiceProperty => _choiceProperty;
        private readonly LocalObservableList<CScanDataSource> _availableDataSources;
        /// <summary>
        /// While false, setting the value keeps the remembered previous data source instead of
        /// clearing it.
        /// </summary>
        private bool _resetPreviousValue = true;

        private CScanDataSource? _previousCscanDataSource = null;
        private CScanDataSource _currentCscanDataSource;

        public CscanDataSourceChoice()
        {
            // Thickness is the initial value and the only initial item, so the choice starts with
            // a non-empty list that holds its value.
            _currentCscanDataSource = CScanDataSource.CreateThicknessDataSource();

            var currentDataSourceList = new List<CScanDataSource>
            {
                _currentCscanDataSource,
            };

            //Need to initialize the available data sources before creating the choice since the constructor
            //won't accept an empty list
            _availableDataSources = new LocalObservableList<CScanDataSource>(currentDataSourceList);

            _choiceProperty = PropertyBuilderPool.Instance
                .GetLocalChoicePropertyBuilderInstance<CScanDataSource>()
                .SetAvailableItems(_availableDataSources)
                .SetValue(new DelegatedValueAccessor<CScanDataSource>(
                    GetDataSource,
                    SetDataSource))
                .BuildResult("");
        }

        public void Dispose()
        {
            _choiceProperty.Dispose();
        }
        public void UpdateAvailableDataSources(IList<CScanDataSource> availableDataSources, bool keepPreviousDataSource, bool applyPreviousDataSource)
        {
            if (availableDataSources == null)
                availableDataSources = new List<CScanDataSource>();
            
            // If a SetValue is done after a swap with the new _availableDataSources, it will throw an exception.
            // We need to store the currently selected data source to eventually restore it (if it exists in the new list), 
            // because it won't be preserved if the new list does not contain it.
            if(keepPreviousDataSource && !availableDataSources.Contains(_choiceProperty.Value))
                _previousCscanDataSource = _choiceProperty.Value;
            // Swap and the restore below may set the value through SetDataSource; this keeps those
            // internal sets from clearing the remembered source.
            _resetPreviousValue = false;

            // Swaps the content of the available data sources, triggering events from the model
            // to VM binding.
            _availableDataSources.Swap(availableDataSources);

            // If we required it the previously selected data source is applied.
            if (_previousCscanDataSource.HasValue && applyPreviousDataSource 
                                                  && _availableDataSources.Contains(_previousCscanDataSource.Value))
            {
                // Restored only when the caller asks for it and the new list holds the remembered
                // source; otherwise it stays remembered for a later update.
                _choiceProperty.Value = _previousCscanDataSource.Value;
            }
            // From here on, a value set from outside means a new user choice and drops the
            // remembered source.
            _resetPreviousValue = true;
        }

        /// <summary>
        /// Selects amplitude of gate A only when that source is offered; otherwise the current
        /// value is left as it is.
        /// </summary>
        public void SetDefaultDataSource()
        {
            var amplitudeDataSourceA = CScanDataSource.CreateAmplitudeDataSource(GateID.A);
            if (_availableDataSources.Contains(amplitudeDataSourceA))
            {
                // Sets the value with resetting suspended, so the remembered previous source is not
                // cleared by this default.
                _resetPreviousValue = false;
                _choiceProperty.Value = amplitudeDataSourceA;
                _resetPreviousValue = true;
                return;
            }
        }

        private CScanDataSource GetDataSource()
        {
            return _currentCscanDataSource;
        }

        private void SetDataSource(CScanDataSource cscanDataSource)
        {
            _currentCscanDataSource = cscanDataSource;
            if(_resetPreviousValue)
                _previousCscanDataSource = null;
        }
    }
}
