// Stand-in for the maker's native legacy programming facade (LegacyFacadeCLI.dll): the structures
// its programming calls take and return (probe, wedge, focal law input and output, limits), nested
// in LegacyFacadeStructs as the callers name them.
using System.Collections.Generic;
using static LegacyFacadeCLI.LegacyFacadeEnums;

namespace LegacyFacadeCLI
{
    public static class LegacyFacadeStructs
    {
        public class Probe
        {
            public ProbeType probeType;
            public List<string> model;
            public double frequency;
            public uint elementQuantity;
            public double elementPitch;
            public ProbeElementGeometry elementGeometry;
            public double elementDiameter;
            public double elementSide1Length;
            public double elementSide2Length;
            public double elementConnectionOffset;
            public double referencePoint;
        }

        public class Wedge
        {
            public List<string> model;
            public WaveType waveType;
            public double velocity;
            public double incidentAngle;
            public double delay;
            public ProbeOrientation probeOrientation;
            public double probePrimaryOffset;
            public double probeSecondaryOffset;
            public double probeHeightOffset;
        }

        public class SumGain
        {
            public bool automatic;
            public uint value;
        }

        public class SectorialInput
        {
            public double endAngle;
            public double angleResolution;
        }

        public class LinearInput
        {
            public uint lastUsedElement;
            public double elementResolution;
        }

        public class CompoundInput
        {
            public double endAngle;
            public double angleResolution;
            public uint lastUsedElement;
            public double elementResolution;
        }

        /// <summary>
        /// What the facade needs to generate the laws of a group.
        /// </summary>
        public class LawInput
        {
            public BeamFormationType lawConfig;
            public UltrasoundMode UTMode;
            public UltrasoundDepthType UTDepthMode;
            public WaveType wave;
            public Probe probe;
            public Wedge wedge;
            public double materialVelocity;
            public uint firstUsedElement;
            public uint elementUsedQuantity;
            public double startAngle;
            public double startDepth;
            public double timeStart;
            public double timeRange;
            public double startExtensionPercentage;
            public double rangeExtensionPercentage;
            public uint pointQuantity;
            public List<SumGain> sumGain;
            public SectorialInput sectorial;
            public LinearInput linear;
            public CompoundInput compound;
        }

        public class ElementInformation
        {
            public uint index;
            public double delay;
            public bool state;
        }

        public class Elements
        {
            public ElementInformation emitter;
            public ElementInformation receiver;
        }

        public class LawPosition
        {
            public double focusingDepth;
            public double rectifiedRefractedAngle;
            public double rectifiedSkewangle;
            public double primaryOffset;
            public double secondaryOffset;
        }

        /// <summary>
        /// One law as computed by BusinessCore, given to the facade.
        /// </summary>
        public class LawOutput
        {
            public double lawDelay;
            public LawPosition lawPos;
            public List<Elements> elementsInformation;
        }

        public class LawGenerationOptions
        {
            public bool applyGateVelocityCorrection;
        }

        public class EditDoubleSettings
        {
            public double minimum;
            public double maximum;
        }

        public class EditULongSettings
        {
            public uint minimum;
            public uint maximum;
        }

        public class AScanRequestableLimits
        {
            public double StartMinimum { get; set; }
            public double StartMaximum { get; set; }
            public double RangeMinimum { get; set; }
            public double RangeMaximum { get; set; }
        }

        public class Filter
        {
            public FilterType Type { get; set; }
            public double LowerCutoffFrequency { get; set; }
            public double UpperCutoffFrequency { get; set; }
        }
    }
}
