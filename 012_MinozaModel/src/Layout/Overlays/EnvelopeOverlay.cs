/*
 * Describes one shaded angular band on a reference axis, running from StartAngle to EndAngle, both
 * fixed at construction, together with an observable visibility flag.
 * EnvelopeScanEnvelopeOverlaysUpdater creates these bands around its configured angle window and
 * disposes them when it rebuilds or unbinds.
 */
using Minoza.Model.Layout.Axes;
using Minoza.Model.Diagnostic;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;

namespace Minoza.Model.Layout.Overlays
{
    public sealed class EnvelopeOverlay : IEnvelopeOverlay
    {
        private readonly ValueProperty<bool> _isVisible;

        public EnvelopeOverlay(IAxis referenceAxis, double startAngle, double endAngle)
        {
            ReferenceAxis = referenceAxis;
            StartAngle = startAngle;
            EndAngle = endAngle;

            // Visibility starts true and is writable: a non-read-only observable value wrapped in
            // a property, each built from a pooled builder on which Reset is called before it is
            // configured.
            _isVisible = PropertyBuilderPool
                        .Instance
                        .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                        .Reset()
                        .SetSourceValue(ValueBuilderPool
                                        .Instance
                                        .GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                                        .Reset()
                                        .SetValue(true)
                                        .SetReadOnly(false)
                                        .BuildResult($"{nameof(IsVisible)}_Value"))
                        .BuildResult($"{nameof(IsVisible)}_Property");
        }

        public IAxis ReferenceAxis { get; }
        public IValueProperty<bool> IsVisible => _isVisible;
        public double StartAngle { get; }
        public double EndAngle { get; }

        public void Dispose()
        {
            // Only the visibility property is disposed here; the reference axis is left untouched.
            _isVisible?.Dispose();
        }
    }
}
