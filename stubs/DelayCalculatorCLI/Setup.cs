// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the inspection setup
// (specimen, wedge, probe), the ray paths and the active elements given to the calculators. Lengths
// in meters, velocities in m/s, angles in degrees.
using System;
using System.Collections.Generic;

namespace DelayCalculatorCLI
{
    [Serializable]
    public class SpecimenInformation
    {
        public SpecimenType Type { get; set; }
        public OrientationType Orientation { get; set; }
        public double OuterDiameter { get; set; }
        public double Length { get; set; }
        public double Thickness { get; set; }
        public double Width { get; set; }
        public double LongitudinalVelocity { get; set; }
        public double TransverseVelocity { get; set; }
        public double LongitudinalWaveAttenuationCoefficient { get; set; }
        public double TransverseWaveAttenuationCoefficient { get; set; }
        public double Density { get; set; }
    }

    [Serializable]
    public class WedgeInformation
    {
        public WedgeType Type { get; set; }
        public bool IsProbeReversed { get; set; }
        public double Angle { get; set; }
        public double RoofAngle { get; set; }
        public double SquintAngle { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double HeightOffset { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double LongitudinalVelocity { get; set; }
        public double TransverseVelocity { get; set; }
        public double LongitudinalWaveAttenuationCoefficient { get; set; }
        public double TransverseWaveAttenuationCoefficient { get; set; }
        public double Density { get; set; }
    }

    [Serializable]
    public class ElementPosition
    {
        public byte Number { get; set; }
        public byte PrimaryIndex { get; set; }
        public byte SecondaryIndex { get; set; }
    }

    [Serializable]
    public class ProbeInformation
    {
        public ProbeType Type { get; set; }
        public byte ElementQuantityOnPrimaryAxis { get; set; }
        public byte ElementQuantityOnSecondaryAxis { get; set; }
        public double SpacingOnPrimaryAxis { get; set; }
        public double SpacingOnSecondaryAxis { get; set; }
        public double ElementWidth { get; set; }
        public double ElementElevation { get; set; }
        public double Frequency { get; set; }
        public double ProbeSkewAngle { get; set; }
        public List<ElementPosition> Elements { get; set; } = new List<ElementPosition>();
    }

    [Serializable]
    public abstract class InspectionSetup
    {
        public SpecimenInformation SpecimenInformations { get; set; } = new SpecimenInformation();
        public WedgeInformation WedgeInformations { get; set; } = new WedgeInformation();
        public ProbeInformation ProbeInformations { get; set; } = new ProbeInformation();
    }

    [Serializable]
    public class PaSetup : InspectionSetup
    {
    }

    [Serializable]
    public class TfmSetup : InspectionSetup
    {
    }

    /// <summary>
    /// The legs of a ray: one propagation mode a leg, one behaviour a change of leg.
    /// </summary>
    [Serializable]
    public class RayInformation
    {
        public List<ModePropagation> ModesPropagation { get; set; } = new List<ModePropagation>();
        public List<BehaviorAtInterface> BehaviorsAtInterfaces { get; set; } = new List<BehaviorAtInterface>();
    }

    [Serializable]
    public class PairRayInformation
    {
        private readonly RayInformation _transmission;
        private readonly RayInformation _reception;

        public PairRayInformation() : this(new RayInformation(), new RayInformation())
        {
        }

        public PairRayInformation(RayInformation transmission, RayInformation reception)
        {
            _transmission = transmission;
            _reception = reception;
        }

        public RayInformation GetRayInformation(TransmitReceiveMode mode)
        {
            return mode == TransmitReceiveMode.Transmission ? _transmission : _reception;
        }
    }

    [Serializable]
    public class PairActiveElements
    {
        private readonly List<ElementPosition> _transmission;
        private readonly List<ElementPosition> _reception;

        public PairActiveElements() : this(new List<ElementPosition>(), new List<ElementPosition>())
        {
        }

        public PairActiveElements(List<ElementPosition> transmission, List<ElementPosition> reception)
        {
            _transmission = transmission;
            _reception = reception;
        }

        public List<ElementPosition> GetActiveElements(TransmitReceiveMode mode)
        {
            return mode == TransmitReceiveMode.Transmission ? _transmission : _reception;
        }
    }

    [Serializable]
    public class Scatterer
    {
        public ScattererType Type { get; set; }
        public double AngleInDegrees { get; set; }
    }
}
