// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the enums and the
// coefficient interface that the total focusing method configuration and BusinessCore use.
namespace DelayCalculatorCLI
{
    public interface IPairCoefficients
    {
        System.Collections.Generic.IEnumerable<double> GetCoefficients(TransmitReceiveMode mode, byte elementId, uint indexScan, uint columnId);
    }

    public enum InspectionTechnique
    {
    }

    public enum TransmitReceiveMode
    {
        Transmission,
        Reception
    }

    public enum SpecimenType
    {
        Plate,
        Pipe,
        Bar,
        AxialPlate
    }

    public enum OrientationType
    {
        Axis,
        Circular
    }

    public enum ProbeType
    {
        Linear,
        Matrix,
        SingleMatrix,
        AnnularArray
    }

    public enum WedgeType
    {
        NoWedgeType,
        Contact,
        Wedge,
        DualWedge
    }

    public enum ModePropagation
    {
        Mode1,
        Mode2
    }

    public enum BehaviorAtInterface
    {
        Mode10,
        Mode13,
        Stop,
        Pass
    }

    public enum FocusingDepthType
    {
        FocusDepth,
        FocusDistance,
        ProjectionDistance
    }

    public enum ValidationError
    {
        None,
        GeneralError,
        FormationError,
        OutOfBoundsConstraintError,
        SpecimenConstraintError
    }

    public enum ScattererType
    {
        Spherical,
        Planar
    }
}
