/*
 * Describes the settings of one full matrix capture group: analog gain, pulse width and frequency,
 * pulser and receiver lists, TX sparsity, filter, TFM envelope and FMC mode. Separate events
 * report changes to the envelope and to the mode. The readonly checks and the list of available
 * modes let callers decide what is allowed before they set those two properties.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Validation;
using Minoza.Model;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Validation;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore
{
    public interface IFullMatrixCaptureSettings
    {
        event Action EnvelopeEnabledChanged;
        event Action FmcModeChanged;

        uint ID { get; }

        IBoundedValue<double> AnalogGain { get; }
        ConnectorIdentifier ConnectorIdentifier { get; }
        IBoundedValue<double> PulseWidth { get; }
        IBoundedValue<double> PulserFrequency { get; }
        IObservableList<uint> Pulsers { get; }
        IObservableList<uint> PulsersWithoutSparse { get; }
        IObservableList<uint> Receivers { get; }
        /// <summary>
        /// A plain settable bool, not an observable value, so changes are reported through
        /// EnvelopeEnabledChanged. Check IsTfmEnvelopeReadonly before setting it.
        /// </summary>
        bool TFMEnvelopeEnabled { get; set; }
        /// <summary>
        /// Pick a value from GetAvailableFmcModes and check IsFmcModeReadonly before setting it.
        /// Changes are reported through FmcModeChanged.
        /// </summary>
        FmcMode FmcMode { get; set; }
        IChoiceValue<TxMatrixSparsityType> TxMatrixSparsity { get; }
        bool IsSparseApplied { get; }
        IChoiceValue<FilterInfo> Filter { get; }

        void OnStateChanged(State state);
        bool IsTfmEnvelopeReadonly();
        bool IsFmcModeReadonly();
        IReadOnlyList<FmcMode> GetAvailableFmcModes();
    }
}
