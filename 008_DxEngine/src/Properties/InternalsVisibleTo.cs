using System.Runtime.CompilerServices;

// The tests reach the internal helpers (XmlParser, FileHelper) directly.
[assembly: InternalsVisibleTo("DxEngine.Tests")]
