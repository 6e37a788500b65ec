// Stand-in for the maker's native older focal law calculator (HFocalLawCalculatorCLI.dll): its
// input (probe, wedge, specimen, beam formation) and the focal laws it returns, nested in
// FocalLawCalculator as the callers name them (FocalLawCalculation.cs computes the laws). Lengths
// in meters, velocities in m/s, angles in degrees.
using System;
using System.Collections.Generic;

namespace HFocalLawCalculatorCLI
{
    public static class FocalLawCalculator
    {
        public enum ScanType
        {
            Sectorial,
            Linear,
            Compound
        }

        public enum FocusingDepthType
        {
            TrueDepth,
            SoundPath
        }

        public enum SpecimenType
        {
            Plate,
            Pipe
        }

        public enum WedgeType
        {
            Standard,
            WL
        }

        public class SectorialInformation
        {
            public double EndAngle { get; set; }
            public double AngleResolution { get; set; }
            public double SkewStartAngle { get; set; }
            public double SkewEndAngle { get; set; }
            public double SkewAngleResolution { get; set; }
        }

        public class LinearInformation
        {
            public double ElementResolution { get; set; }
            public uint QuantityOfLaw { get; set; }
        }

        public class CompoundInformation
        {
            public byte LastUsedElement { get; set; }
        }

        public class MaterialInformation
        {
            public double Velocity { get; set; }
        }

        public class SpecimenInformation
        {
            public SpecimenType Type { get; set; }
            public double TransformationAngle { get; set; }
            public double PipeRadius { get; set; }
        }

        public class WedgeInformation
        {
            public WedgeType Type { get; set; }
            public bool IsProbeReversed { get; set; }
            public double Velocity { get; set; }
            public double Angle { get; set; }
            public double RoofAngle { get; set; }
            public double SquintAngle { get; set; }
            public double PrimaryOffset { get; set; }
            public double SecondaryOffset { get; set; }
            public double HeightOffset { get; set; }
            public double Length { get; set; }
            public double Width { get; set; }
        }

        public class ElementPosition
        {
            public byte Number { get; set; }
            public byte PrimaryIndex { get; set; }
            public byte SecondaryIndex { get; set; }
        }

        public class ProbeInformation
        {
            public byte ElementQuantityOnPrimaryAxis { get; set; }
            public byte ElementQuantityOnSecondaryAxis { get; set; }
            public double SpacingOnPrimaryAxis { get; set; }
            public double SpacingOnSecondaryAxis { get; set; }
            public double ProbeSkewAngle { get; set; }
            public List<ElementPosition> Elements { get; set; } = new List<ElementPosition>();
        }

        public class InputInformations
        {
            public ScanType TypeOfLaw { get; set; }
            public FocusingDepthType FocusingDepthType { get; set; }
            public byte FirstUsedElement { get; set; }
            public byte ElementUsedQuantityPrimaryAxis { get; set; }
            public byte ElementUsedQuantitySecondaryAxis { get; set; }
            public double StartAngle { get; set; }
            public double StartDepth { get; set; }
            public SectorialInformation SectorialInformations { get; set; } = new SectorialInformation();
            public LinearInformation LinearInformations { get; set; } = new LinearInformation();
            public CompoundInformation CompoundInformations { get; set; } = new CompoundInformation();
            public MaterialInformation MaterialInformations { get; set; } = new MaterialInformation();
            public SpecimenInformation SpecimenInformations { get; set; } = new SpecimenInformation();
            public WedgeInformation WedgeInformations { get; set; } = new WedgeInformation();
            public ProbeInformation ProbeInformations { get; set; } = new ProbeInformation();
        }

        public class ElementInformations
        {
            public byte Index { get; set; }
            public double Delay { get; set; }
            public bool State { get; set; }
        }

        /// <summary>
        /// One element of a law, as emitter and as receiver.
        /// </summary>
        public class Elements
        {
            public ElementInformations Emitter { get; set; } = new ElementInformations();
            public ElementInformations Receiver { get; set; } = new ElementInformations();
        }

        public class LawPosition
        {
            public double FocusingDepth { get; set; }
            public double ProbeSkewAngle { get; set; }
            public double BeamSkewAngle { get; set; }
            public double RefractedAngle { get; set; }
            public double PrimaryOffset { get; set; }
            public double SecondaryOffset { get; set; }
        }

        public class LawInformation
        {
            public double Delay { get; set; }
            public List<Elements> ElementsInformations { get; set; } = new List<Elements>();
            public LawPosition PositionInformations { get; set; } = new LawPosition();
        }

        public static class Calculator
        {
            public static List<LawInformation> Calculate(InputInformations input)
            {
                return FocalLawCalculation.Calculate(input);
            }
        }
    }
}
