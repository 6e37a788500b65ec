/*
 * Publishes a read-only observable boolean that says whether pulser frequency can be edited for a
 * group. It is false when there is no probe or when the group technology is phased array
 * ultrasound. Otherwise it follows whether the configured transducer's probe key is a default
 * model. The value is computed at construction and recomputed when the probe is replaced or when
 * its configured transducer's Value changes. A PropertyChanged subscription that moves with the
 * selected probe detects those changes.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore;
using Minoza.Model.Diagnostic;
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Calculate if pulser frequency is available look into <see cref="IsPulserFrequencyAvailable"/>.
    /// </summary>
    internal sealed class PulserFrequencyAvailability : IDisposable
    {
        /// <summary>
        /// Can become null through UpdateSelectedProbe(null) or Dispose; IsAvailable and the
        /// register helpers check for that.
        /// </summary>
        private IInternalProbe _selectedProbe;
        private readonly Technology _groupTechnology;

        private readonly ObservableValue<bool> _isPulserFrequencyAvailable;

        /// <summary>
        /// Gets if pulser frequency availability on the configuration.
        /// </summary>
        public IObservableValue<bool> IsPulserFrequencyAvailable
        {
            get { return _isPulserFrequencyAvailable; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PulserFrequencyAvailability"/>.
        /// </summary>
        /// <param name="groupTechnology">The technology of the group.</param>
        /// <param name="probe">The selected probe.</param>
        /// <exception cref="ArgumentNullException">probe is null.</exception>
        public PulserFrequencyAvailability(Technology groupTechnology, IInternalProbe probe)
        {
            if (probe == null)
            {
                throw new ArgumentNullException("probe");
            }

            _groupTechnology = groupTechnology;

            _selectedProbe = probe;

            var observableValueBuilderPool = ValueBuilderPool.Instance;
            var observableValueBuilder = observableValueBuilderPool.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor");

            // Marked read-only so consumers cannot set it; this class updates it only through
            // SetValue in UpdateAvailability.
            _isPulserFrequencyAvailable = observableValueBuilder.SetReadOnly(true)
                                                                .SetValue(IsAvailable())
                                                                .BuildResult("IsPulserFrequencyAvailable_Value");

            RegisterProbeEvents();
        }

        /// <summary>
        /// Update the current selected probe.
        /// </summary>
        /// <param name="probe">The selected probe.</param>
        public void UpdateSelectedProbe(IInternalProbe probe)
        {
            // Unhooks the old probe before replacing it. Registering first would leave the handler
            // on the old probe, and that probe's later changes would still trigger updates.
            UnregisterProbeEvents();
            _selectedProbe = probe;
            UpdateAvailability();
            RegisterProbeEvents();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // The observable is disposed before the probe is unhooked and cleared. After that a
            // repeated call finds no probe to unregister from.
            _isPulserFrequencyAvailable.Dispose();
            UnregisterProbeEvents();
            _selectedProbe = null;
        }

        private bool IsAvailable()
        {
            if (_selectedProbe == null)
            {
                return false;
            }

            // The technology is fixed at construction, so for phased array ultrasound the value
            // stays false whatever probe is selected.
            if (_groupTechnology == Technology.PhasedArrayUltrasound)
            {
                return false;
            }

            return _selectedProbe.ConfiguredTransducer.Value.ProbeKey.IsDefaultModel();
        }

        private void UpdateAvailability()
        {
            _isPulserFrequencyAvailable.SetValue(IsAvailable());
        }

        private void RegisterProbeEvents()
        {
            if (_selectedProbe == null)
            {
                return;
            }

            _selectedProbe.ConfiguredTransducer.PropertyChanged += OnConfiguredTransducerChanged;
        }

        private void UnregisterProbeEvents()
        {
            if (_selectedProbe == null)
            {
                return;
            }

            _selectedProbe.ConfiguredTransducer.PropertyChanged -= OnConfiguredTransducerChanged;
        }

        private void OnConfiguredTransducerChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // nameof on the member access yields "Value", so only changes to the configured
            // transducer's Value property cause a recomputation.
            if (eventArgs.PropertyName != nameof(_selectedProbe.ConfiguredTransducer.Value))
            {
                return;
            }

            UpdateAvailability();
        }
    }
}
