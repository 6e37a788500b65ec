/*
 * Enumerates the settings areas that can be named individually, from data playback and acquisition
 * through digital inputs, mechanics, technologies, connectors, groups, full matrix capture, alarms
 * and probe positioning.
 */
namespace Minoza.BusinessCore.Programming
{
    public enum ConstraintField
    {
        /// <summary>
        /// Values are implicit, so DataPlayback is 0 and each later member is one higher; inserting
        /// a member in the middle shifts every value after it, which matters wherever these numbers
        /// are stored or compared.
        /// </summary>
        DataPlayback,
        DataArea,
        AcquisitionSettings,
        DigitalInputs,
        Mechanical,
        ConventionalTechnology,
        PhasedArrayTechnology,
        FullMatrixCaptureTechnology,
        ApplySetup,
        CalibrationService,
        ConnectorPulserIndex,
        ConnectorReceiverIndex,
        ConnectorElementOffset,
        ConnectorConfigureAdapter,
        ConnectorConfigureProbe,
        Groups,
        GroupVelocities,
        GroupWedgeDelay,
        GroupAScanWindow,
        GroupReferenceAmplitude,
        GroupRayTracing,
        GroupSetMultipleBeamDelays,
        GroupGain,
        GroupComputationZone,
        GroupRectifier,
        GroupRejectLevel,
        GroupAveraging,
        GroupPointQuantity,
        FullMatrixCaptureSettingAnalogGain,
        FullMatrixCaptureSettingPulseWidth,
        FullMatrixCaptureSettingPulserFrequency,
        Alarms,
        ContextGainOffset,
        ProbePositioningScanOffset,
        ProbePositioningSkew,
    }
}
