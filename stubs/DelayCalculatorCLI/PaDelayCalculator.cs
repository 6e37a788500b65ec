// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the phased array
// facade, its beam formation input and the focal laws it returns (PaLawCalculation.cs computes
// them).
using System;
using System.Collections.Generic;

namespace DelayCalculatorCLI
{
    [Serializable]
    public class SectorialFormation
    {
        public double EndAngle { get; set; }
        public double AngleResolution { get; set; }
        public double SkewStartAngle { get; set; }
        public double SkewEndAngle { get; set; }
        public double SkewAngleResolution { get; set; }
    }

    [Serializable]
    public class LinearFormation
    {
        public uint QuantityOfLaw { get; set; }
        public double ElementResolution { get; set; }
    }

    [Serializable]
    public class CompoundFormation
    {
        public byte LastUsedElement { get; set; }
    }

    /// <summary>
    /// The part of a formation that depends on its kind; only the one of the formation is set.
    /// </summary>
    [Serializable]
    public class FormationDetails
    {
        public SectorialFormation SectorialFormation { get; set; }
        public LinearFormation LinearFormation { get; set; }
        public CompoundFormation CompoundFormation { get; set; }
    }

    [Serializable]
    public class PaFormation
    {
        public FocusingDepthType FocusingDepthType { get; set; }
        public double StartDepth { get; set; }
        public double StartAngle { get; set; }
        public double ProjectionAngle { get; set; }
        public byte FirstUsedElementId { get; set; }
        public byte ElementUsedQuantityPrimaryAxis { get; set; }
        public byte ElementUsedQuantitySecondaryAxis { get; set; }
        public FormationDetails FormationDetails { get; set; } = new FormationDetails();
    }

    [Serializable]
    public class ElementInformations
    {
        public byte Index { get; set; }
        public double Delay { get; set; }
        public bool State { get; set; }
    }

    /// <summary>
    /// One element of a law, as emitter and as receiver.
    /// </summary>
    [Serializable]
    public class Elements
    {
        public ElementInformations Emitter { get; set; } = new ElementInformations();
        public ElementInformations Receiver { get; set; } = new ElementInformations();
    }

    [Serializable]
    public class LawPosition
    {
        public double FocusingDepth { get; set; }
        public double ProbeSkewAngle { get; set; }
        public double BeamSkewAngle { get; set; }
        public double RefractedAngle { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double FocusingPointInSpecimenX { get; set; }
        public double FocusingPointInSpecimenY { get; set; }
        public double FocusingPointInSpecimenZ { get; set; }
    }

    [Serializable]
    public class LawInformation
    {
        public double BeamDelay { get; set; }
        public List<Elements> ElementsInformations { get; set; } = new List<Elements>();
        public LawPosition PositionInformations { get; set; } = new LawPosition();
    }

    public class PaDelayCalculatorFacade : IDisposable
    {
        private readonly List<ValidationError> _validationErrors = new List<ValidationError>();
        private PaSetup _setup;

        public void SetConfiguration(PaSetup setup)
        {
            _setup = setup;
        }

        public List<LawInformation> CalculateDelays(PaFormation formation, RayInformation rayInformation)
        {
            _validationErrors.Clear();
            return PaLawCalculation.Calculate(_setup, formation, rayInformation, _validationErrors);
        }

        public List<ValidationError> GetValidationErrors()
        {
            return new List<ValidationError>(_validationErrors);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// What the phased array calculator was given, written to a file for diagnosis.
    /// </summary>
    [Serializable]
    public class PaCalculatorSetupReport
    {
        public PaCalculatorSetupReport()
        {
        }

        public PaCalculatorSetupReport(string methodName, Exception exception)
        {
            MethodName = methodName;
            Error = exception?.ToString();
        }

        public string MethodName { get; set; }
        public string Error { get; set; }
        public PaSetup Setup { get; set; }
        public PaFormation Formation { get; set; }
        public RayInformation RayInfo { get; set; }
    }
}
