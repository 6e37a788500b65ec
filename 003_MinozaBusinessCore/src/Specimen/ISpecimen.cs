/*
 * Top-level specimen. The part type is a choice value, and the plate, pipe and bar are all
 * exposed, with GetPart returning an IPart. It also owns the material builder and position
 * converter, can be cloned, and answers geometry queries.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public interface ISpecimen
    {
        IChoiceValue<PartType> PartType { get; }

        IPlate Plate { get; }

        IPipe Pipe { get; }

        IBar Bar { get; }

        IMaterialClassBuilder MaterialClassBuilder { get; }

        IVolumetricPositionConverter VolumetricPositionConverter { get; }

        bool IsPlateForPipe { get; set; }

        ISpecimen Clone();

        IPart GetPart();

        /// <summary>
        /// Depth is a float in meters, while both points are doubles in meters.
        /// </summary>
        double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters, double secondPointInMeters);

        bool IsAxial();

        double GetOuterRadius();
    }
}
