/*
 * Lists the axis kinds a scan view can show. The converter maps ContextRefractedAnglesAngle and
 * VirtualProbeApperture by hand and all other members by name.
 */
using System;

namespace Minoza.Model.Setup.Enums {
  public enum AxisType {
    Amplitude,
    Ultrasound,
    UncorrectedUltrasound,
    Scan,
    Index,
    ContextRefractedAnglesAngle,
    VirtualProbeApperture,
    VolumetricDepth,
    VolumetricScan,
    VolumetricIndex,
    ScanPlanVolumetricIndex,
    ScanPlanVolumetricScan,
    ScanPlanVolumetricDepth
  }
}
