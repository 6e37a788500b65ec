/*
 * Combines envelope grabbing, reference amplitude setting and C-scan data access for calibration.
 * Separate group data accessors are set for the C-scan, gate synchronization and the first and
 * second envelopes. WriteData takes cycle data in.
 */
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Data;
using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    using Minoza.BusinessCore.Pipeline;
    using Minoza.Model.UltrasoundTechnology.Sizing;

    internal interface ICalibrationAcquisitionController : ICalibrationEnvelopeGrabber, IReferenceAmplitudeSetter, ICScanDataAccessor
    {
        /// <summary>
        /// Lock object exposed so callers can synchronize with the controller's data.
        /// </summary>
        object DataLock { get; }
        
        void SetCScanGroupDataAccessor(IGroupDataAccessor groupDataAccessor);

        void SetGateSynchronizationGroupDataAccessor(IGroupDataAccessor groupDataAccessor);

        void SetFirstEnvelopeGroupDataAccessor(IGroupDataAccessor groupDataAccessor);

        void SetSecondEnvelopeGroupDataAccessor(IGroupDataAccessor groupDataAccessor);

        void WriteData(IBusinessCycleData cycleData);
    }
}
