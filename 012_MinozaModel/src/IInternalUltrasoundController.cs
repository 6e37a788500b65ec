/*
 * The ultrasound controller's internal side: besides the public controller, GPU destination access
 * and setup application, it exposes the devices, current device, specimen, file controller,
 * inspection, empty-cycle publisher, calibration model, acquisition controller and display
 * settings through their internal interfaces. It has no access modifier, so it is internal to its
 * assembly.
 */
using Minoza.Model.File;
using Minoza.Model.Inspection;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.Display;
using Minoza.Model.Layout.Data;

namespace Minoza.Model
{
    interface IInternalUltrasoundController : IGpuDestinationAccessor, IUltrasoundController, ISetupApplier
    {
        IInternalDevices InternalDevices { get; }
        IInternalDevice CurrentDevice { get; }
        IInternalSpecimen InternalSpecimen { get; }
        IInternalFileController InternalFileController { get; }
        IInternalInspection InternalInspection { get; }
        EmptyCyclePublisher EmptyCyclePublisher { get; }
        IInternalCalibrationModel InternalCalibrationModel { get; }
        IInternalAcquisitionController InternalAcquisitionController { get; }
        IInternalDisplaySettings InternalDisplaySettings { get; }

        void UpdateTrackingMode();
    }
}
