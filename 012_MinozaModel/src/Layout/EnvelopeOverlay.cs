/*
 * Describes an angular range on a reference axis, from StartAngle to EndAngle, along with a
 * writable visibility flag that starts out true. Dispose releases that flag's property.
 */
using System;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout
{
    public sealed class EnvelopeOverlay : IEnvelopeOverlay, IDisposable
    {
        private readonly ValueProperty<bool> _isVisible;
        
        public IAxis ReferenceAxis { get; }
        public IValueProperty<bool> IsVisible => _isVisible;
        public double StartAngle { get; }
        public double EndAngle { get; }

        public EnvelopeOverlay(IAxis referenceAxis, double startAngle, double endAngle)
        {
            ReferenceAxis = referenceAxis;
            StartAngle = startAngle;
            EndAngle = endAngle;

            // The flag is assembled from pooled builders. Each builder is reset before it is
            // configured, and the property wraps an observable value that starts true and is not
            // read-only.
            _isVisible = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(Diagnostic.DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetSourceValue(
                    ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(Diagnostic.DiagnosticSingleton.HandlePropertyLogging)
                        .Reset()
                        .SetValue(true)
                        .SetReadOnly(false)
                        .BuildResult($"{nameof(IsVisible)}_Value"))
                .BuildResult($"{nameof(IsVisible)}_Property");
        }

        public void Dispose()
        {
            _isVisible?.Dispose();
        }
    }
}
