using System.Runtime.CompilerServices;

// The tests reach the internal ray-tracing and volumetry classes (BeamSpreadUpdater,
// TofdBeamSpreadCalculator, VolumetricPlateCScanGenerator) directly.
[assembly: InternalsVisibleTo("MinozaBusinessCore.Tests")]
