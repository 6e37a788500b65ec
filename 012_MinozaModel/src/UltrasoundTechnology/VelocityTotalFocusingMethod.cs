/*
 * Exposes the velocities of a total focusing method context group as a dictionary that holds one
 * WaveTypeVelocity for each wave type key in the group's Velocities. The dictionary is rebuilt
 * whenever that business collection changes: all new entries are created first, swapped in
 * together, and only then are the previous entries disposed. There is no single total velocity or
 * wave type choice here, so both properties return null, and Reset does nothing.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;

namespace Minoza.Model.UltrasoundTechnology
{
    internal class VelocityTotalFocusingMethod : IVelocity
    {
        #region Fields

        private ITotalFocusingMethodContextGroup _businessGroup;
        private readonly ObservableDictionary<WaveType, IWaveTypeVelocity> _waveTypeVelocities;
        private readonly IObservableValue<ISpecimen> _specimen;

        #endregion

        #region Properties

        /// <summary>
        /// Null here, so callers that handle both velocity kinds must check before use.
        /// </summary>
        public INumericProperty<double> TotalVelocity => null;

        public IChoiceProperty<WaveType> WaveType => null;

        public IObservableReadOnlyDictionary<WaveType, IWaveTypeVelocity> WaveTypeVelocities => _waveTypeVelocities;

        #endregion

        #region Constructor and Destructor

        public VelocityTotalFocusingMethod(ITotalFocusingMethodContextGroup businessGroup,
            IObservableValue<ISpecimen> specimen)
        {
            _businessGroup = businessGroup;
            _specimen = specimen;

            _waveTypeVelocities = new ObservableDictionary<WaveType, IWaveTypeVelocity>(null);
            UpdateWaveTypeVelocities();

            RegisterBusinessVelocities();
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            // Clearing the group after unsubscribing makes a second Dispose call return at once.
            if (_businessGroup is null)
            {
                return;
            }

            UnregisterBusinessVelocities();
            _businessGroup = null;
        }

        public void Reset()
        {
        }

        #endregion

        #region Register Observed Values

        private void RegisterBusinessVelocities()
        {
            _businessGroup.Velocities.CollectionChanged += OnVelocitiesCollectionChanged;
        }

        private void UnregisterBusinessVelocities()
        {
            _businessGroup.Velocities.CollectionChanged -= OnVelocitiesCollectionChanged;
        }

        #endregion

        #region Event Handlers

        private void OnVelocitiesCollectionChanged(object sender, EventArgs eventArgs)
        {
            UpdateWaveTypeVelocities();
        }

        #endregion

        /// <summary>
        /// Each entry gets null synchronization and formation type; in WaveTypeVelocity, null
        /// synchronization makes IsMainBang != true hold, so every total velocity built here is
        /// read-only.
        /// </summary>
        private void UpdateWaveTypeVelocities()
        {
            var waveTypeVelocities = new ObservableDictionary<WaveType, IWaveTypeVelocity>(null);
            foreach (var waveType in _businessGroup.Velocities.Keys)
            {
                var velocity = new WaveTypeVelocity(waveType, _businessGroup.Velocities[waveType], _specimen, null, null);
                waveTypeVelocities.Add(velocity.WaveType, velocity);
            }

            // The old values are copied to a list before the swap so they can still be disposed
            // once the dictionary holds the new entries.
            var previousVelocities = new List<IWaveTypeVelocity>(_waveTypeVelocities.Values);
            _waveTypeVelocities.Swap(waveTypeVelocities);
            foreach (var previousVelocity in previousVelocities)
            {
                (previousVelocity as IDisposable)?.Dispose();
            }
        }
    }
}
