/*
 * Builds a preview of the solids for the probe and wedge held in a bound value property. The
 * preview has two parts: a one-choice selector holding the current probe solids, and a list
 * pairing each transducer element with its solid. Binding reads the property's value, fills the
 * preview, and subscribes both to the property and to that value's Changed event. When the
 * property value switches, the Changed subscription moves to the new value and the preview is
 * rebuilt; Changed itself rebuilds only when it reports a shape change. With no probe data or no
 * solids, the list is cleared and the selector offers no choices.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Probe;
using Minoza.Model.Tool;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class ProbeWedgeManagerProbes : IDisposable
    {
        /// <summary>
        /// Rebuilt on each preview update; Dispose disposes it after unbinding.
        /// </summary>
        private readonly LocalObservableList<NumberedElementSolid> _numberedElementSolids = new LocalObservableList<NumberedElementSolid>();
        private readonly SimpleChoiceProperty<IProbeSolids> _probeSolidsProperty;
        private IProbeSolids _currentProbeSolid;
        private IProbeData _customProbeWedge;
        private IReadOnlyValueProperty<IProbeData> _customProbeWedgeProperty;

        public IChoiceProperty<IProbeSolids> ProbeSolidsSelector => _probeSolidsProperty;
        public IObservableReadOnlyList<INumberedElementSolid> NumberedElementSolids => _numberedElementSolids;

        public ProbeWedgeManagerProbes()
        {
            _probeSolidsProperty = InitializeProbeSolidsProperty();
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
            _numberedElementSolids.Dispose();
        }

        public void BindToConfiguration(IReadOnlyValueProperty<IProbeData> customProbeWedgeProperty)
        {
            // Unbinding first drops the subscriptions of any previous binding, so rebinding does
            // not leave duplicate handlers.
            UnbindFromConfiguration();

            _customProbeWedgeProperty = customProbeWedgeProperty;
            _customProbeWedge = _customProbeWedgeProperty.Value;
            // The preview is filled from the value read just above, before any subscription is
            // added.
            UpdateProbeSolidsPreview();
            RegisterToCustomProbeWedgeEvents();
            _customProbeWedgeProperty.PropertyChanged += OnProbePreviewChanged;
        }

        public void UnbindFromConfiguration()
        {
            if (_customProbeWedgeProperty != null)
                _customProbeWedgeProperty.PropertyChanged -= OnProbePreviewChanged;
            UnregisterFromCustomProbeWedgeEvents();
            _customProbeWedgeProperty = null;
            // The preview list and the selector keep their last contents after unbinding.
            _customProbeWedge = null;
        }

        private void OnProbePreviewChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
                return;

            UpdateCustomProbeWedge();
        }

        private void UpdateCustomProbeWedge()
        {
            // The old value is unsubscribed before being replaced; otherwise its Changed events
            // would keep rebuilding the preview.
            UnregisterFromCustomProbeWedgeEvents();
            _customProbeWedge = _customProbeWedgeProperty.Value;
            RegisterToCustomProbeWedgeEvents();
            UpdateProbeSolidsPreview();
        }

        private void RegisterToCustomProbeWedgeEvents()
        {
            if (_customProbeWedge != null)
                _customProbeWedge.Changed += OnCustomProbeWedgeChanged;
        }

        private void UnregisterFromCustomProbeWedgeEvents()
        {
            if (_customProbeWedge != null)
                _customProbeWedge.Changed -= OnCustomProbeWedgeChanged;
        }

        private void OnCustomProbeWedgeChanged(bool shapeChanged)
        {
            // Changes that do not affect shape leave the preview as it is.
            if (shapeChanged)
                UpdateProbeSolidsPreview();
        }

        private void UpdateProbeSolidsPreview()
        {
            if(_customProbeWedge != null && _customProbeWedge.ProbeSolids != null)
            {
                var numberedElementSolids = new List<NumberedElementSolid>();
                // Pulser elements come first; receiver elements are appended only for dual phased
                // array probes that have a receiver.
                if(_customProbeWedge.MultiElementTransducer != null) 
                    numberedElementSolids.AddRange(CreateNumberedElementSolids(_customProbeWedge.MultiElementTransducer.Elements, _customProbeWedge.ProbeSolids.PulserElementSolids));
                if (_customProbeWedge.ProbeKey.IsDualPhasedArray() && _customProbeWedge.MultiElementReceiver != null)
                    numberedElementSolids.AddRange(CreateNumberedElementSolids(_customProbeWedge.MultiElementReceiver.Elements, _customProbeWedge.ProbeSolids.ReceiverElementSolids));
                var probeSolids = _customProbeWedge.ProbeSolids;
                // The list is filled before the selector is updated, so listeners reacting to the
                // selector notification see matching element solids.
                _numberedElementSolids.Swap(numberedElementSolids);
                _currentProbeSolid = probeSolids;
                // The selector offers exactly one choice, the current probe solids, which is also
                // the value its getter returns.
                _probeSolidsProperty.ChangeAvailableValues(new[] {probeSolids});
                _probeSolidsProperty.NotifyValuePropertyChanged();
            }
            else
            {
                _numberedElementSolids.Clear();
                _currentProbeSolid = null;
                _probeSolidsProperty.ChangeAvailableValues(Array.Empty<IProbeSolids>());
                _probeSolidsProperty.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Pairs elements and solids by index. When the counts differ nothing is produced, so for
        /// example 16 elements with 15 solids add no entries rather than a partial list.
        /// </summary>
        private static IEnumerable<NumberedElementSolid> CreateNumberedElementSolids(IReadOnlyList<ITransducerElement> transducerElements, IList<ITransformableSolid> transducerElementSolids)
        {
            if (transducerElements.Count != transducerElementSolids.Count)
                yield break;

            int elementCount = transducerElements.Count;
            for (int elementIndex = 0; elementIndex < elementCount; elementIndex ++)
            {
                yield return new NumberedElementSolid 
                {
                    TransducerElement = transducerElements[elementIndex],
                    TransformableSolid = transducerElementSolids[elementIndex]
                };
            }
        }

        private SimpleChoiceProperty<IProbeSolids> InitializeProbeSolidsProperty()
        {
            Func<IProbeSolids> getter = () => _currentProbeSolid;
            Action<IProbeSolids> setter = value => _currentProbeSolid = value;
            var availableProbeSolids = Array.Empty<IProbeSolids>();
            // The selector is writable, but its choices are replaced on every preview rebuild.
            Func<bool> isReadonly = () => false;
            return new SimpleChoiceProperty<IProbeSolids>(getter, setter, availableProbeSolids, isReadonly);
        }
    }
}
