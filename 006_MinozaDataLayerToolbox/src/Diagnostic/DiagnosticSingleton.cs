/*
 * Exposes one Diagnostic instance, created at type initialization and shared throughout this
 * assembly.
 */
using Minoza.DataComponent.Diagnostic;
using Minoza.DiagnosticFoundation;

namespace Minoza.DataLayerToolbox.Diagnostic
{
    internal static class DiagnosticSingleton
    {
        public static DiagnosticFoundation.Diagnostic Instance { get; } = new DiagnosticFoundation.Diagnostic();
    }
}
