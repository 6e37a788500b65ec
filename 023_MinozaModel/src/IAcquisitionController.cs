using System;
using System.ComponentModel;

using BaseUtil.Net.Value.Presentation;

using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model
{
	/// <summary>
	/// Controls starting, pausing and stopping acquisition on the device, and exposes the rate and
	/// throughput values.
	/// </summary>
	public interface IAcquisitionController
	{
        event EventHandler AcquisitionRestarted;
        event PropertyChangedEventHandler AcquisitionStarted;
		event PropertyChangedEventHandler AcquisitionStopped;

        event DataOverflowEventHandler OverflowStatusChanged;

        // called when hard disk on device the data file is being recorded to changes spaceState.
        event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;

        bool IsAcquisitionStarted { get; }
        double RequestedAcquisitionRate { get; set; }
        uint MaxThroughput { get; }
        IValueProperty<bool> IsContextTracking { get; }
        INumericProperty<double> AppliedRate { get; }
        INumericProperty<double> MaxScanSpeed { get; }
        IValueProperty<bool> IsMaxScanSpeedAvailable { get; }
        INumericProperty<double> PulseRepetitionFrequency { get; }
        IValueProperty<bool> InterleaveEnabled { get; }
        IChoiceProperty<DataStorageType> DataStorageType { get; }

        void ChangeGroupIndex(uint groupIndex);

        /// <summary>
        /// Clear max amplitude on A-Scan envelope.
        /// </summary>
        void ClearAScanEnvelope();

        void ClearOverflowStatus();

        /// <summary>
        /// Underlying mechanism is a ReferenceCounter.  The Scope stops and restarts device.
        /// </summary>
        IDisposable GetStopStartAcquisitionScope();

        /// <summary>
        /// Underlying mechanism is a ReferenceCounter.  The Scope Pauses and restarts device.
        /// </summary>
        IDisposable GetPauseAcquisitionScope();

        void PauseAcquisition();
        void ResumeAcquisition();

        void SetMaximalRate();
        void SetDefaultRate();
        void ResetEncoders();

        void ClearPipelineData();

        IAcquisitionSettingsEditor CreateAcquisitionSettingsEditor();
    }

    /// <summary>
    /// Edits the requested rate and the rate type separately from the live controller values.
    /// </summary>
    public interface IAcquisitionSettingsEditor
    {
        INumericProperty<double> RequestedRate { get; }
        IChoiceProperty<AcquisitionRateType> AcquisitionRateType { get; }
    }
}
