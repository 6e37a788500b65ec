/*
 * Extends the common wedge builder with pocket depth, a settable limit-validation switch and a
 * calibration profile sub-builder, and builds a PhasedArrayWedge.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeBuilder : IPhasedArrayWedgeBuilderBase
    {
        IBoundedValue<double> PocketDepth { get; }

        bool ValidateLimits { get; set; }

        IPhasedArrayWedgeCalibrationProfileBuilder CalibrationProfileBuilder { get; }

        void Initialize(IPhasedArrayWedge wedge);

        PhasedArrayWedge BuildResult();
    }
}
