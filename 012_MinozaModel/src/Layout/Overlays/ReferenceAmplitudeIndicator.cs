/*
 * Vertical line indicator on a given reference axis. Its position comes from a supplied numeric
 * property, while its label text, visibility and label visibility are local properties it creates
 * and owns. The line orientation and label side are fixed.
 */
using System;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout.Overlays
{
    internal sealed class ReferenceAmplitudeIndicator : ILineIndicator, IDisposable
    {
        public IAxis ReferenceAxis { get; }
        public Orientation LineOrientation => Orientation.Vertical;
        public LabelPosition LabelPosition => LabelPosition.SameSideAsReferenceAxisRuler;
        private readonly ValueProperty<string> _labelText;
        private readonly ValueProperty<bool> _isVisible;
        private readonly ValueProperty<bool> _isLabelVisible;

        public INumericProperty<double> Value { get; set; }

        public IValueProperty<string> LabelText => _labelText;

        public IValueProperty<bool> IsVisible => _isVisible;
        public IValueProperty<bool> IsLabelVisible => _isLabelVisible;

        public ReferenceAmplitudeIndicator(IAxis referenceAxis, INumericProperty<double> value, string labelText = "", bool isVisible = true)
        {
            ReferenceAxis = referenceAxis;
            Value = value;
            _isVisible = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>().SetValue(isVisible).BuildResult();
            // Label visibility starts from the same isVisible argument as the line itself.
            _isLabelVisible = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>().SetValue(isVisible).BuildResult();
            _labelText = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<string>().SetValue(labelText).BuildResult();
        }
        /// <summary>
        /// Disposes only the three properties built here; Value is supplied from outside and is
        /// left alone.
        /// </summary>
        public void Dispose()
        {
            _labelText.Dispose();
            _isVisible.Dispose();
            _isLabelVisible.Dispose();
        }
    }
}
