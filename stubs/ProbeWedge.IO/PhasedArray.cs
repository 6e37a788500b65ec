// Stand-in for the maker's probe and wedge database library (ProbeWedge.IO): the phased array
// probe and wedge files (linear, single matrix and dual matrix probes, single and dual wedges).
// Lengths in millimeters, frequency in megahertz, part diameter in inches, elements numbered from 1.
namespace ProbeWedge.IO
{
    public enum PhasedArrayProbeType
    {
        Linear,
        LinearMatrix2D,
        DualMatrix2D,
        DualLinear,
        Capture
    }

    public enum WedgeOrientationType
    {
        Left,
        Right
    }

    public enum DualMatrixWedgeCategory
    {
        Matrix2D,
        Matrix2DPitchCatch,
        LinearPitchCatch,
        ZeroDegree,
        ZeroDegreeHighCatch
    }

    public enum WedgePartGeometry
    {
        None,
        Flat,
        Cylinder,
        StraightPipe,
        Elbow
    }

    public class Element
    {
        public int Number { get; set; }
        public int PrimaryIndex { get; set; }
        public int SecondaryIndex { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// The elements of a linear probe, all on the primary axis.
    /// </summary>
    public class PhasedArrayLinearTransducer
    {
        public string Model { get; set; }
        public string Serie { get; set; }
        public string SerialNumber { get; set; }
        public string Housing { get; set; }
        public double Frequency { get; set; }
        public double Elevation { get; set; }
        public double CasingLength { get; set; }
        public double ElementGap { get; set; }
        public double ElementLength { get; set; }
        public int ElementQuantity { get; set; }
        public double ReferencePoint { get; set; }
        public Element[] Elements { get; set; }
    }

    public class PhasedArrayIntegratedWedge
    {
        public string Model { get; set; }
        public string Serie { get; set; }
        public double Angle { get; set; }
        public double Width { get; set; }
        public double Velocity { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double TertiaryOffset { get; set; }
        public WedgeOrientationType Orientation { get; set; }
    }

    public class PhasedArrayProbe
    {
        public const string Extension = ".xpp";

        public PhasedArrayProbeType Type { get; set; }
        public PhasedArrayLinearTransducer Transducer { get; set; }
        public PhasedArrayIntegratedWedge IntegratedWedge { get; set; }

        public static PhasedArrayProbe Deserialize(string filePath)
        {
            return XmlFile.Read<PhasedArrayProbe>(filePath);
        }
    }

    public class PhasedArrayWedge
    {
        public const string Extension = ".xpw";

        public string Model { get; set; }
        public string Serie { get; set; }
        public string SerialNumber { get; set; }
        public double Angle { get; set; }
        public double Height { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double PocketDepth { get; set; }
        public double Velocity { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double TertiaryOffset { get; set; }
        public WedgeOrientationType Orientation { get; set; }

        public static PhasedArrayWedge Deserialize(string filePath)
        {
            return XmlFile.Read<PhasedArrayWedge>(filePath);
        }
    }

    /// <summary>
    /// The element layout along one axis of a matrix.
    /// </summary>
    public class MatrixAxisLayout
    {
        public double ElementGap { get; set; }
        public double ElementLength { get; set; }
        public int ElementQuantity { get; set; }
        public double ReferencePoint { get; set; }
    }

    public class PhasedArrayMatrixTransducer
    {
        public string Model { get; set; }
        public string Serie { get; set; }
        public string SerialNumber { get; set; }
        public string Housing { get; set; }
        public double Frequency { get; set; }
        public MatrixAxisLayout PrimaryAxisLayout { get; set; }
        public MatrixAxisLayout SecondaryAxisLayout { get; set; }
        public Element[] Elements { get; set; }
    }

    public class PhasedArraySingleMatrixProbe
    {
        public const string Extension = ".xpmp";

        public PhasedArrayMatrixTransducer Transducer { get; set; }

        public static PhasedArraySingleMatrixProbe Deserialize(string filePath)
        {
            return XmlFile.Read<PhasedArraySingleMatrixProbe>(filePath);
        }
    }

    /// <summary>
    /// The wedge built into a dual matrix probe. Separation and part diameter may be absent.
    /// </summary>
    public class PhasedArrayIntegratedDualWedge
    {
        public string Model { get; set; }
        public string Serie { get; set; }
        public DualMatrixWedgeCategory Category { get; set; }
        public double WedgeAngle { get; set; }
        public double RoofAngle { get; set; }
        public double SquintAngle { get; set; }
        public double Height { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double? Separation { get; set; }
        public double Velocity { get; set; }
        public double? PartDiameter { get; set; }
        public WedgePartGeometry Geometry { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double TertiaryOffset { get; set; }
    }

    /// <summary>
    /// A pulsing and a receiving matrix, with or without their wedge.
    /// </summary>
    public class PhasedArrayDualMatrixProbe
    {
        public string Model { get; set; }
        public double? Separation { get; set; }
        public PhasedArrayMatrixTransducer PulsingTransducer { get; set; }
        public PhasedArrayMatrixTransducer ReceivingTransducer { get; set; }
        public PhasedArrayIntegratedDualWedge IntegratedWedge { get; set; }

        public static PhasedArrayDualMatrixProbe Deserialize(string filePath)
        {
            return XmlFile.Read<PhasedArrayDualMatrixProbe>(filePath);
        }
    }

    /// <summary>
    /// A dual wedge on its own. Separation and part diameter may be absent.
    /// </summary>
    public class PhasedArrayDualWedge
    {
        public string Model { get; set; }
        public string Serie { get; set; }
        public string SerialNumber { get; set; }
        public DualMatrixWedgeCategory Category { get; set; }
        public double WedgeAngle { get; set; }
        public double RoofAngle { get; set; }
        public double SquintAngle { get; set; }
        public double Height { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double? Separation { get; set; }
        public double Velocity { get; set; }
        public double? PartDiameter { get; set; }
        public WedgePartGeometry Geometry { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double TertiaryOffset { get; set; }

        public static PhasedArrayDualWedge Deserialize(string filePath)
        {
            return XmlFile.Read<PhasedArrayDualWedge>(filePath);
        }
    }
}
