using System.Runtime.CompilerServices;

// The model tests reach the calibrations, gates and curve editors the controller builds.
[assembly: InternalsVisibleTo("MinozaModelImplementation.Tests")]
