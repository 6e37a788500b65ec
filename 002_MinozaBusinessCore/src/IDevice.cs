using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Tofd;
using ITofdCalibrations = Minoza.BusinessCore.Calibration.Tofd.ITofdCalibrations;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represents an UT device. EDDY current devices are not (yet) supported. 
    /// </summary>
    public interface IDevice : IGroupsUpdater, ISscanFactorsChangedNotifier, IDisposable
    {
        /// <summary>
        /// Raised when the device adjusts a parameter.
        /// </summary>
        event ParameterAdjustedHandler ParameterAdjusted;

        /// <summary>
        /// Notifies the UI that invalid TFM delays were filtered by the core.
        /// </summary>
        event InvalidTfmDelaysHandler InvalidTfmDelays;

        /// <summary>
        /// Gets the id of the module that the device is connected to (used for persisted data)
        /// </summary>
        /// <remarks>
        /// This Id is unique across all the gages connected to a dedicated platform (e.g. PXIe or PC with M2M cable).
        /// This implies that this Id is unique across all the <see cref="IDevice"/> on a platform.
        /// </remarks>
        ulong ModuleId { get; }

        /// <summary>
        /// Gets the id of the platform where the ultrasound device is located on
        /// </summary>
        /// <remarks>
        /// This Id is unique across all the platforms connected to this host.
        /// This implies that this Id is unique across all the <see cref="IDevice"/> on different platforms.
        /// </remarks>
        ulong PlatformId { get; }

        /// <summary>
        /// Gets the serial number of the device
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Gets whether the application should try to adjust the parameters to match the device capabilities.
        /// </summary>
        bool AdjustToDeviceCapabilities { get; }

        /// <summary>
        /// This is the collection holding all active contexts for a device. i.e. Conventional: Active contexts for
        /// the currently selected conventional group, for Phased Array: Active Contexts for the currently selected PA
        /// group 
        /// </summary>
        IContextGroupList ContextGroups { get; }

        /// <summary>
        /// Access to encoders and motors available on the device modality (Manual or Mechanical).
        /// </summary>
        /// <remarks>
        /// In non-mechanical UT devices, this will return values, but they will be -1 (invalid).
        /// </remarks>
        Minoza.BusinessCore.Mechanical.IMechanical Mechanical { get; }

        /// <summary>
        /// Gets conventional ultrasound technology.
        /// </summary>
        IConventionalTechnology ConventionalTechnology { get; }

        /// <summary>
        /// Gets phased array ultrasound technology.
        /// </summary>
        IPhasedArrayTechnology PhasedArrayTechnology { get; }

        /// <summary>
        /// Gets full matrix capture ultrasound technology.
        /// </summary>
        IFullMatrixCaptureTechnology FullMatrixCaptureTechnology { get; }

        /// <summary>
        /// Gets the service to apply calibration changes to the device.
        /// </summary>
        ICalibrationService CalibrationService { get; }

        /// <summary>
        /// Gets the merged data area axis.
        /// </summary>
        IReadOnlyDiscreteAxis MergedDataAreaAxis { get; }

        /// <summary>
        /// Gets the LW object of the device.
        /// </summary>
        ILateralWave LateralWave { get; }

        /// <summary>
        /// Gets the capabilities of the UT device.
        /// </summary>
        DeviceCapabilities DeviceCapabilities { get; }

        /// <summary>
        /// Configuration parameter to change Group configuration mode of this device.
        /// </summary>
        ConfigurationParameter GroupConfigurationParameter { get; }

        /// <summary>
        /// Tries to retrieve a concrete probe assembly.
        /// </summary>
        /// <param name="contextGroup">Contexts group to apply to retrieve the probe assembly from matching on its connector identifier</param>
        /// <param name="conventionalProbeAssembly">If successful, the probe assembly instance is written to this parameter</param>
        /// <returns>True on success or false if this probe assembly is not found</returns>
        bool TryGetProbeAssembly(IContextGroup contextGroup, out IConventionalProbeAssembly conventionalProbeAssembly);

        /// <summary>
        /// Tries to retrieve a concrete probe assembly.
        /// </summary>
        /// <param name="contextGroup">Contexts group to apply to retrieve the probe assembly from matching on its connector identifier</param>
        /// <param name="phasedArrayProbeAssembly">If successful, the probe assembly instance is written to this parameter</param>
        /// <returns>True on success or false if this probe assembly is not found</returns>
        bool TryGetProbeAssembly(IContextGroup contextGroup, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly);

        /// <summary>
        /// Tries to retrieve a concrete probe assembly.
        /// </summary>
        /// <param name="identifier">Identifier of the probe assembly to retrieve</param>
        /// <param name="phasedArrayProbeAssembly">If successful, the probe assembly instance is written to this parameter</param>
        /// <returns>True on success or false if this probe assembly is not found</returns>
        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly);

        /// <summary>
        /// Tries to retrieve a concrete probe assembly.
        /// </summary>
        /// <param name="identifier">Identifier of the probe assembly to retrieve</param>
        /// <param name="conventionalProbeAssembly">If successful, the probe assembly instance is written to this parameter</param>
        /// <returns>True on success or false if this probe assembly is not found</returns>
        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly conventionalProbeAssembly);

        /// <summary>
        /// Returns a calibration processor for a given physical group.
        /// </summary>
        /// <param name="targetGroup">The target group to calibrate</param>
        /// <param name="reporter">Reporter for other modules to report events such as diagnostics</param>
        /// <returns>A calibration processor
        /// </returns>
        ITofdCalibrations CreateTofdCalibrations(IPhasedArrayConventionalContextGroup targetGroup, ITofdCalibrationReporter reporter);

        /// <summary>
        /// Applies the settings from <paramref name="setup"/> on the device. Group configuration mode before configuration is used.
        /// </summary>
        /// <param name="setup">Device setup to apply</param>
        /// <param name="inspectionType">
        /// The inspection type. This corresponds to the new one and must be set but could be different from the current one.
        /// </param>
        /// <param name="hasReceiverMap">
        /// Map of the contexts that have a receiver on the loaded aggregate. If empty, it is ignored. It should be provided
        /// when loading data. It is expected to be non empty when loading data.
        /// </param>
        void ApplySetup(DeviceSetup setup, InspectionType inspectionType, IReadOnlyDictionary<int, bool> hasReceiverMap);

        /// <summary>
        /// Gets the validator used to check focal law files for this device.
        /// </summary>
        LawFileValidator GetLawFileValidator();
    }
}
