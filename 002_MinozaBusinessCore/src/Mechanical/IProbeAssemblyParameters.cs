/*
 * Assembly-level geometry: probe center separation, skew and offsets as bounded values, alongside
 * the pulser and receiver positionings. Methods recompute the geometry, change the specimen and
 * sync with the positionings.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Mechanical
{
    public interface IProbeAssemblyParameters
    {
        IBoundedValue<double> ProbeCenterSeparation { get; }
        IBoundedValue<double> Skew { get; }
        IBoundedValue<double> IndexOffset { get; }
        IBoundedValue<double> ScanOffset { get; }
        IProbePositioning PulserPositioning { get; }
        IProbePositioning ReceiverPositioning { get; }

        void UpdateGeometry();
        void ChangeSpecimen(ISpecimen specimen);

        void UpdateIndexProbePositioning();
        bool CanFlipSkew();

        void UpdateFromProbePositionings();
        void ResetToDefaultValues();
    }
}
