// Stand-in for the maker's native geometry library FoundationCLI: the volumetry stand-in
// (stubs/VolumetryCLI) traces rays with the surfaces' internal intersection members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("VolumetryCLI")]
