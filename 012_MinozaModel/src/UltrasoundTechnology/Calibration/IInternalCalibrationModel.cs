/*
 * Adds an activation lifecycle to the public calibration model. Activate receives the acquisition
 * controller, the pipeline configurator, the calibration service, the time-corrected gain and the
 * state backuper. UpdateTimeCorrectedGain takes a new gain, Deactivate ends activation, and
 * IsActivated reports which state holds.
 */
using Minoza.BusinessCore.Calibration;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    internal interface IInternalCalibrationModel : ICalibrationModel, IDisposable
    {
        bool IsActivated { get; }

        void Activate(ICalibrationAcquisitionController calibrationAcquisitionController, IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationService calibrationService, ITimeCorrectedGain timeCorrectedGain, IStateBackuper stateBackuper);

        void Deactivate();

        void UpdateTimeCorrectedGain(ITimeCorrectedGain timeCorrectedGain);
    }
}
