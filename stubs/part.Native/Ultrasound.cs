// Stand-in for the native mirror structs (namespaces Minoza, Minoza.Ultrasound and
// Minoza.Ultrasound.Data) that 009's <Module> glue names. Their fields live in native C++ memory and
// are never read by the glue; empty structs let NativeGlue.cs compile.
namespace Minoza
{
    internal struct InspectionEncoderSetup { }
    internal struct EncoderSetup { }
}

namespace Minoza.Ultrasound
{
    internal struct PhasedArrayElementSetup { }
    internal struct PhasedArrayConnectorSetup { }
    internal struct ConventionalConnectorSetup { }
    internal struct ProbePositioningSetup { }
    internal struct TimeCorrectedGainPointSetup { }
    internal struct GroupSetup { }
    internal struct FMCSettingSetup { }
    internal struct TFMContextGroupSetup { }
    internal struct ContextGroupSetup { }
    internal struct SoundVelocitySetup { }
    internal struct TFMContextSetup { }
    internal struct ContextSetup { }
    internal struct ElementOutputSetup { }
    internal struct GateSetup { }
}

namespace Minoza.Ultrasound.Data
{
    internal struct Element { }
    internal struct Position { }
    internal struct TFMDescriptor { }
    internal struct DataBuffer { }
    internal struct CscanDescriptor { }
    internal struct AscanDescriptor { }
    internal struct Palette { }
}
