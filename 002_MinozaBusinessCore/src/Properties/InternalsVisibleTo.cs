using System.Runtime.CompilerServices;

// The tests reach the internal ray-tracing and volumetry classes (BeamSpreadUpdater,
// TofdBeamSpreadCalculator, VolumetricPlateCScanGenerator) directly.
[assembly: InternalsVisibleTo("MinozaBusinessCore.Tests")]

// The model tests program each state of the business state machine with its state's constraints.
[assembly: InternalsVisibleTo("MinozaModelImplementation.Tests")]

// The instrument program's start programs each state with that state's constraints, as the tests do.
[assembly: InternalsVisibleTo("MinozaStart")]
