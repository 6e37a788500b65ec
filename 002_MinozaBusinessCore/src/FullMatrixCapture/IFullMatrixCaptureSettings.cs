using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;


namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Full Matrix Capture settings.
    /// </summary>
    public interface IFullMatrixCaptureSettings
    {
        /// <summary>
        /// Raised when matrix capture type changed.
        /// </summary>
        event Action MatrixCaptureTypeChanged;

        /// <summary>
        /// Gets the ID to identify the configuration.
        /// </summary>
        uint ID { get; }

        /// <summary>
        /// Gets the analog gain.
        /// </summary>
        IBoundedValue<double> AnalogGain { get; }

        /// <summary>
        /// Gets the root connector identifier.
        /// </summary>
        ConnectorIdentifier RootConnectorIdentifier { get; }

        /// <summary>
        /// Gets the probe assembly identifier.
        /// </summary>
        ProbeAssemblyIdentifier ProbeAssemblyIdentifier { get; }

        /// <summary>
        /// Gets the pulse width.
        /// </summary>
        IBoundedValue<double> PulseWidth { get; }

        /// <summary>
        /// Gets the pulser frequency.
        /// </summary>
        IBoundedValue<double> PulserFrequency { get; }

        /// <summary>
        /// Gets the pulsers.
        /// </summary>
        IObservableList<uint> Pulsers { get; }

        /// <summary>
        /// Gets the pulsers without sparsity applied.
        /// </summary>
        IObservableList<uint> PulsersWithoutSparse { get; }

        /// <summary>
        /// Gets the receivers.
        /// </summary>
        IObservableList<uint> Receivers { get; }

        /// <summary>
        /// Gets the FMC mode.
        /// </summary>
        FmcMode FmcMode { get; }
       
        /// <summary>
        /// The gets the sparsity state
        ///</summary>
        IChoiceValue<TxMatrixSparsityType> TxMatrixSparsity { get; }

        /// <summary>
        /// Gets a value indicating whether the sparsity is enabled.
        /// </summary>
        bool IsSparseApplied { get; }
        
        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        FilterInfo Filter { get; set; }

        /// <summary>
        /// Get the list of available filters
        /// </summary>
        IReadOnlyList<FilterInfo> AvailableFilters { get; }

        /// <summary>
        /// Normal or Sparse matrix capture type.
        /// </summary>
        MatrixCaptureType MatrixCaptureType { get; set; }

        /// <summary>
        /// Gets the list of available TFM mode, according to FMC mode
        /// </summary>
        IReadOnlyList<TfmMode> GetAvailableTfmModes();
        
        /// <summary>
        /// Gets the list of available MatrixCaptureType.
        /// </summary>
        IReadOnlyList<MatrixCaptureType> GetAvailableFullMatrixCaptureType();

        /// <summary>
        /// Gets the maximum firing law quantity.
        /// </summary>
        /// <returns>The maximum number of firing laws.</returns> 
        int GetMaximumFiringLawQuantity();
    }




}
