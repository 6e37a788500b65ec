using LegacyFacadeCLI;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Data Programming Builders Factory.
    /// </summary>
    public static class DataProgrammingDefaultBuilders
    {
        /// <summary>
        /// Create and return a Builder for Acquisition State.
        /// </summary>
        /// <param name="legacyFacade">          Legacy facade. </param>
        /// <param name="halDevice">   The hal device. </param>
        /// <param name="ultrasoundDataProducer">   The ultrasound data producer. </param>
        /// <param name="deviceCapabilities">       The instrument capabilities. </param>
        /// <param name="acquisitionConfiguration"> The acquisition configuration. </param>
        /// <param name="constraints">              (Optional) The constraints granted to the DataProgramming
        ///                                         Object being build. </param>
        /// <returns>
        /// The device Identifier Processing object to use within the state machine running.
        /// </returns>
        public static IDataProgrammingBuilder CreateForAcquisitionState(
                ILegacyFacade legacyFacade,
                HALServiceGatewayBridge.IDevice halDevice,
                HALServiceGatewayBridge.IUltrasoundDataProducer ultrasoundDataProducer,
                DeviceCapabilities deviceCapabilities,
                IAcquisitionConfiguration acquisitionConfiguration,
                IStateConstraints constraints = null)
        {
            // Null constraints are replaced with acquisition defaults. The online builder works
            // against the live device and data producer.
            return new Online.Builder(legacyFacade, halDevice, ultrasoundDataProducer,
                deviceCapabilities, acquisitionConfiguration, constraints ?? new StateConstraints.AcquisitionConstraints());
        }

        /// <summary>
        /// Create and return a Builder for Calibration State.
        /// </summary>
        /// <param name="legacyFacade">          Legacy facade. </param>
        /// <param name="halDevice">   The hal device. </param>
        /// <param name="ultrasoundDataProducer">   The ultrasound data producer. </param>
        /// <param name="deviceCapabilities">       The device capabilities. </param>
        /// <param name="acquisitionConfiguration"> The acquisition configuration. </param>
        /// <param name="constraints">              (Optional) The constraints granted to the DataProgramming
        ///                                         Object being build. </param>
        /// <returns>
        /// The device Identifier Processing object to use within the state machine running.
        /// </returns>
        public static IDataProgrammingBuilder CreateForCalibrationState(
                ILegacyFacade legacyFacade,
                HALServiceGatewayBridge.IDevice halDevice,
                HALServiceGatewayBridge.IUltrasoundDataProducer ultrasoundDataProducer,
                DeviceCapabilities deviceCapabilities,
                IAcquisitionConfiguration acquisitionConfiguration,
                IStateConstraints constraints = null)
        {
            // Calibration uses the same online builder as acquisition. Only the default
            // constraints differ.
            return new Online.Builder(legacyFacade, halDevice, ultrasoundDataProducer,
                deviceCapabilities, acquisitionConfiguration, constraints ?? new StateConstraints.CalibrationConstraints());
        }

        /// <summary>
        /// Create and return a Builder for Setup State.
        /// </summary>
        /// <param name="deviceCaps"> The device capabilities. </param>
        /// <param name="constraints">              (Optional) The constraints granted to the DataProgramming
        ///                                         Object being build. </param>
        public static IDataProgrammingBuilder CreateForSetupState(
            DeviceCapabilities deviceCaps, IStateConstraints constraints = null)
        {
            // The setup state is built offline from capabilities alone, without a device or data
            // producer.
            return new Offline.Builder(
                deviceCaps,
                constraints ?? new StateConstraints.SetupStateConstraints());
        }

        /// <summary>
        /// Create and return a Builder for Analysis State.
        /// </summary>
        /// <param name="deviceCaps"> The device capabilities. </param>
        /// <param name="constraints">              (Optional) The constraints granted to the DataProgramming
        ///                                         Object being build. </param>
        public static IDataProgrammingBuilder CreateForAnalysisState(
            DeviceCapabilities deviceCaps, IStateConstraints constraints = null)
        {
            // The analysis state also uses the offline builder. Only the default constraints
            // distinguish it from setup.
            return new Offline.Builder(
                deviceCaps,
                constraints ?? new StateConstraints.AnalysisStateConstraints());
        }
    }
}
