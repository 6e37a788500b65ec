/*
 * Presents the velocity of a phased-array or conventional business context group to the model. A
 * wave type choice property is bound to the group's WaveType, and a single WaveTypeVelocity is
 * built from the first entry of the group's velocities together with the specimen, the A-scan
 * synchronization and the beam formation type. Each wave type change disposes that
 * WaveTypeVelocity, builds a new one for the new wave type and swaps it into the dictionary, so
 * the dictionary carries one entry at a time. TotalVelocity reads through the current
 * WaveTypeVelocity, so it returns a different property object after each wave type change. Reset
 * and TotalVelocityValue use First() on the group's velocities and so throw
 * InvalidOperationException when that collection is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Diagnostic;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;

namespace Minoza.Model.UltrasoundTechnology
{
    public sealed class VelocityPhasedArrayAndConventional : IVelocity, IDisposable
    {
        #region Fields

        private readonly IPhasedArrayConventionalContextGroup _businessContextGroup;
        private readonly IObservableValue<ISpecimen> _businessSpecimen;
        private readonly ChoiceProperty<WaveType> _waveType;
        private WaveTypeVelocity _waveTypeVelocity;
        private readonly ObservableDictionary<WaveType, IWaveTypeVelocity> _waveTypeVelocities;
        private readonly IProbeAssembly _probeAssembly;

        #endregion

        #region Properties

        public IChoiceProperty<WaveType> WaveType => _waveType;
        public INumericProperty<double> TotalVelocity => _waveTypeVelocity.TotalVelocity;
        public IObservableReadOnlyDictionary<WaveType, IWaveTypeVelocity> WaveTypeVelocities => _waveTypeVelocities;

        /// <summary>
        /// Reads the business value directly rather than the model property, using the first
        /// velocity entry of the group.
        /// </summary>
        internal IBoundedValue<double> TotalVelocityValue =>
            _businessContextGroup.Velocities.Values.First().TotalVelocity;

        #endregion

        #region Constructor and Destructor

        public VelocityPhasedArrayAndConventional(IPhasedArrayConventionalContextGroup contextGroup,
            IObservableValue<ISpecimen> specimen,
            IProbeAssembly probeAssembly)
        {
            // Only the probe assembly is checked; the other arguments are used as given.
            if (probeAssembly is null)
            {
                throw new ArgumentNullException(nameof(probeAssembly));
            }

            _businessContextGroup = contextGroup;
            _businessSpecimen = specimen;
            _probeAssembly = probeAssembly;

            var waveTypeBuilder = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<WaveType>(
                DiagnosticSingleton.HandlePropertyLogging);
            // The builder comes from a shared pool, so Reset clears any state left by its previous
            // user before the property is configured.
            waveTypeBuilder.Reset();
            _waveType = waveTypeBuilder
                .SetSourceValue(_businessContextGroup.WaveType)
                .BuildResult(nameof(WaveType));
            // Records this type and the constructor as the property's origin in the debug
            // information.
            _waveType.UpdateDebugInformation(GetType().FullName, ".ctor");

            // The wave type handler is attached before the dictionary and velocity exist, so the
            // two must be built before any wave type change arrives.
            RegisterBusinessVelocity();

            _waveTypeVelocities = new ObservableDictionary<WaveType, IWaveTypeVelocity>(null);
            // FirstOrDefault passes null when the group has no velocities, and WaveTypeVelocity
            // then creates its own total velocity, offset and custom flag.
            _waveTypeVelocity = new WaveTypeVelocity(
                _businessContextGroup.WaveType.Value,
                _businessContextGroup.Velocities.Values.FirstOrDefault(),
                _businessSpecimen,
                _businessContextGroup.AScanSynchronization,
                _businessContextGroup.BeamFormationType);
            _waveTypeVelocities.Add(_waveTypeVelocity.WaveType, _waveTypeVelocity);
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            // Resets the first business velocity entry, which is also the one the current
            // WaveTypeVelocity wraps.
            _businessContextGroup.Velocities.Values.First().Reset();
        }

        public void Dispose()
        {
            // The wave type handler is removed before the objects it touches are disposed.
            UnregisterBusinessVelocity();

            _waveType?.Dispose();
            _waveTypeVelocities?.Dispose();
            _waveTypeVelocity?.Dispose();
            // Clearing the field makes a later access through TotalVelocity fail rather than reach
            // a disposed object.
            _waveTypeVelocity = null;
        }

        #endregion

        #region Other Methods

        private void UnregisterBusinessVelocity()
        {
            // A null group is skipped, so disposal still gets through the remaining steps.
            if (_businessContextGroup is null)
            {
                return;
            }

            _businessContextGroup.WaveType.ValueChanged -= OnWaveTypeChanged;
        }

        private void RegisterBusinessVelocity()
        {
            _businessContextGroup.WaveType.ValueChanged += OnWaveTypeChanged;
        }

        private void OnWaveTypeChanged(object sender, EventArgs eventArgs)
        {
            // The old instance is disposed before its replacement is built, so its specimen and
            // business subscriptions do not pile up.
            _waveTypeVelocity?.Dispose();
            _waveTypeVelocity = new WaveTypeVelocity(
                _businessContextGroup.WaveType.Value,
                _businessContextGroup.Velocities.Values.FirstOrDefault(),
                _businessSpecimen,
                _businessContextGroup.AScanSynchronization,
                _businessContextGroup.BeamFormationType);

            var addArguments = new KeyValuePair<WaveType, IWaveTypeVelocity>(
                _waveTypeVelocity.WaveType,
                _waveTypeVelocity);

            // Swap receives a one-element sequence holding the new velocity; the old instance it
            // replaces is already disposed.
            _waveTypeVelocities.Swap(new[] { addArguments });
        }

        #endregion
    }
}
