// Stand-in for the maker's probe and wedge database library (ProbeWedge.IO): the conventional
// (single element) probe and wedge files. Lengths in meters, frequency in hertz.
namespace ProbeWedge.IO
{
    public enum ConventionalProbeType
    {
        Contact,
        Dual
    }

    public enum ElementGeometry
    {
        Round,
        Rectangular
    }

    public enum WaveType
    {
        LongitudinalWave,
        ShearWave
    }

    /// <summary>
    /// The wedge built into a conventional probe.
    /// </summary>
    public class ConventionalIntegratedWedge
    {
        public string Model { get; set; }
        public double Angle { get; set; }
        public double Delay { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double TertiaryOffset { get; set; }
        public double Velocity { get; set; }
        public WaveType WaveType { get; set; }
    }

    public class ConventionalProbe
    {
        public const string Extension = ".xup";

        public string Model { get; set; }
        public string Serie { get; set; }
        public string SerialNumber { get; set; }
        public double Frequency { get; set; }
        public ConventionalProbeType ProbeType { get; set; }
        public ElementGeometry ElementGeometry { get; set; }
        public double ElementDiameter { get; set; }
        public double ElementSide1Length { get; set; }
        public double ElementSide2Length { get; set; }
        public ConventionalIntegratedWedge IntegratedWedge { get; set; }

        public static ConventionalProbe Deserialize(string filePath)
        {
            return XmlFile.Read<ConventionalProbe>(filePath);
        }
    }

    public class ConventionalWedge
    {
        public const string Extension = ".xuw";

        public string Model { get; set; }
        public string Serie { get; set; }
        public string SerialNumber { get; set; }
        public double Angle { get; set; }
        public double WedgeAngle { get; set; }
        public double Delay { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Length { get; set; }
        public double Inset { get; set; }
        public double PrimaryOffset { get; set; }
        public double SecondaryOffset { get; set; }
        public double TertiaryOffset { get; set; }
        public double Velocity { get; set; }
        public WaveType WaveType { get; set; }

        public static ConventionalWedge Deserialize(string filePath)
        {
            return XmlFile.Read<ConventionalWedge>(filePath);
        }
    }
}
