using System.Runtime.CompilerServices;

// The tests reach the internal decorators (AutoSwapNumericPropertyDecorator) directly.
[assembly: InternalsVisibleTo("BaseUtilNet.Tests")]
