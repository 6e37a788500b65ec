/*
 * The selection starts with AllContexts true and one partial selector. A change of quantity runs a
 * callback that trims selectors from the end of the list, disposing them, or appends new ones
 * until the count matches. Every selector is built over the same context list, pipeline
 * configurator and group id. SetReadOnly locks the two properties only. Dispose releases the
 * selectors first, then the list, then each property before the value it wraps.
 */
using System;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Chooses the contexts a calibration covers: all the contexts of the group, or a number of
    /// partial selections, each choosing one context of the group.
    /// </summary>
    internal sealed class CalibrationContextSelection : ICalibrationContextSelection, IDisposable
    {
        private readonly IObservableReadOnlyList<IContext> _contexts;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly uint _groupId;
        private readonly ObservableValue<bool> _allContextsValue;
        private readonly ValueProperty<bool> _allContexts;
        private readonly ChoiceValue<int> _partialContextQuantityValue;
        private readonly ChoiceProperty<int> _partialContextQuantity;
        private readonly LocalObservableList<IContextSelector> _partialContextSelector;

        public CalibrationContextSelection(IObservableReadOnlyList<IContext> contexts,
            IBusinessPipelineConfigurator businessPipelineConfigurator, uint groupId)
        {
            // Both dependencies are required, because every selector is built from them.
            _contexts = contexts ?? throw new ArgumentNullException(nameof(contexts));
            _businessPipelineConfigurator = businessPipelineConfigurator ?? throw new ArgumentNullException(nameof(businessPipelineConfigurator));
            _groupId = groupId;

            _allContextsValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(true)
                .BuildResult("AllContexts_Value");
            _allContexts = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_allContextsValue)
                .BuildResult("AllContexts_Property");

            // From one partial selection up to one per context of the group.
            _partialContextQuantityValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal(Enumerable.Range(1, Math.Max(1, _contexts.Count)).ToList())
                .SetValue(1)
                .SetCallback((newQuantity, oldQuantity) => UpdatePartialContextSelectors(newQuantity))
                .BuildResult("PartialContextQuantity_Value");
            _partialContextQuantity = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_partialContextQuantityValue)
                .BuildResult("PartialContextQuantity_Property");

            _partialContextSelector = new LocalObservableList<IContextSelector>();
            // Fills the list up to the starting quantity, so one selector exists before any
            // change.
            UpdatePartialContextSelectors(_partialContextQuantityValue.Value);
        }

        public IValueProperty<bool> AllContexts => _allContexts;

        public IChoiceProperty<int> PartialContextQuantity => _partialContextQuantity;

        public IObservableReadOnlyList<IContextSelector> PartialContextSelector => _partialContextSelector;

        /// <summary>
        /// A calibrated selection cannot be changed.
        /// </summary>
        public void SetReadOnly(bool isReadOnly)
        {
            // Only the two properties are locked; the selectors already in the list are not
            // touched here.
            _allContexts.IsReadOnly = isReadOnly;
            _partialContextQuantity.IsReadOnly = isReadOnly;
        }

        public void Dispose()
        {
            // Selectors are released before the list that holds them, and each property before its
            // source value.
            foreach (var contextSelector in _partialContextSelector.OfType<IDisposable>())
                contextSelector.Dispose();
            _partialContextSelector.Clear();
            _partialContextSelector.Dispose();
            _partialContextQuantity.Dispose();
            _partialContextQuantityValue.Dispose();
            _allContexts.Dispose();
            _allContextsValue.Dispose();
        }

        private void UpdatePartialContextSelectors(int quantity)
        {
            // Trims from the end, so the earlier selectors keep their choices: going from 3 to 1
            // disposes index 2 and then index 1.
            while (_partialContextSelector.Count > quantity)
            {
                var lastIndex = _partialContextSelector.Count - 1;
                (_partialContextSelector[lastIndex] as IDisposable)?.Dispose();
                _partialContextSelector.RemoveAt(lastIndex);
            }

            // Growing appends new selectors: going from 1 to 3 adds two.
            while (_partialContextSelector.Count < quantity)
                _partialContextSelector.Add(new ContextSelector(_contexts, false, _businessPipelineConfigurator, _groupId));
        }
    }
}
