/*
 * The acquisition controller's internal side: it joins C-scan and A-scan data access with
 * empty-cycle and no-data-in-box publishing. It adds cycle data writing, clearing of gate readings
 * and a switch between the calibration rate and the acquisition rate.
 */
using Minoza.BusinessCore.Data;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model
{
    internal interface IInternalAcquisitionController : IAcquisitionController, ICScanDataAccessor, IEmptyCyclePublisher, INoDataInBoxPublisher, IAScanDataAccessor
    {
        void SetReadingsGroupDataAccessor(IGroupDataAccessor groupDataAccessor);

        void WriteData(IBusinessCycleData cycleData);

        void ClearGateReadingsData(GateID gateId);

        void SetCalibrationRate();

        void RestoreAcquisitionRate();
    }
}
