/*
 * Single-wedge builder that adds pocket depth, a limit-validation switch and a calibration profile
 * builder. BuildResult yields a PhasedArrayWedge.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeBuilder : IPhasedArrayWedgeBuilderBase
    {
        IBoundedValue<double> PocketDepth { get; }
        bool ValidateLimits { get; set; }
        IPhasedArrayWedgeCalibrationProfileBuilder CalibrationProfileBuilder { get; }

        void Initialize(IPhasedArraySingleWedge wedge);
        PhasedArrayWedge BuildResult();
    }
}
