using System.Collections.Generic;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.RayTracing
{
    /// <summary>
    /// Signature of the beam-spread calculator plugged in through SetBeamSpreadCalculator; it gets
    /// every input needed to spread each leg.
    /// </summary>
    internal delegate IBeamSpread CalculateSpreadHandler(
        IConventionalProbeAssemblyParameters probeAssemblyParameters,
        IProbePositioning probePositioning,
        ISpecimen specimen,
        ISpecimenRaytracer specimenRaytracer,
        WaveType waveType,
        IReadOnlyList<IAScanLeg> legs,
        IConventionalTransducerBuilder transducerBuilder,
        IBeamPositioning beamPositioning
    );

    /// <summary>
    /// One spread per central-ray leg, in leg order.
    /// </summary>
    public interface IBeamSpread
    {
        IReadOnlyList<ILegSpread> Spreads { get; }
    }

    /// <summary>
    /// Gathers inputs through setters and publishes the result through Spread; UpdateContour
    /// recomputes only once the needed inputs are present.
    /// </summary>
    internal interface IBeamSpreadUpdater
    {
        /// <summary>
        /// Observers are notified when a new spread is computed.
        /// </summary>
        IObservableValue<IBeamSpread> Spread { get; }

        /// <summary>
        /// Define the beam legs to use to calculate the spread
        /// </summary>
        /// <param name="beamLegs">The list of leg to use as the central ray, each will have a spread</param>
        void SetBeamLegs(IReadOnlyList<IAScanLeg> beamLegs);

        /// <summary>
        /// Define the probe assembly parameters and positioning
        /// </summary>
        /// <param name="probeAssemblyParameters">Probe assembly config parameters</param>
        /// <param name="probePositioning">Probe assembly positioning</param>
        void SetProbeAssembly(
            IConventionalProbeAssemblyParameters probeAssemblyParameters,
            IProbePositioning probePositioning);

        /// <summary>
        /// Define the delegate in charge of calculating the spread beam
        /// </summary>
        void SetBeamSpreadCalculator(CalculateSpreadHandler spreadCalculator);

        /// <summary>
        /// Define the specimen to use for the displaying of the spread beam
        /// </summary>
        /// <param name="specimenRaytracer">Specimen raytracer in charge of creating rays inside of the specimen</param>
        void SetSpecimen(ISpecimen specimen, ISpecimenRaytracer specimenRaytracer);

        /// <summary>
        /// Define the wave type of the emitting probe to calculate its spread beam
        /// </summary>
        /// <param name="waveType">Wave type</param>
        void SetWaveType(WaveType waveType);

        /// <summary>
        /// Recalculate the contour whenever possible
        /// </summary>
        void UpdateContour();
    }

    /// <summary>
    /// Spread of one leg: the centre ray, the two limit rays either side, and the closed contour
    /// between them.
    /// </summary>
    public interface ILegSpread
    {
        LineSegment CenterSpread { get; }
        LineSegment NegativeSpread { get; }
        LineSegment PositiveSpread { get; }
        IContour Contour { get; }
    }
}
