/*
 * Wraps an axis in an InvertibleAxis and pairs it with a zoom and a list of drawable elements,
 * while tracking dock position, orientation and direction. Setting Direction first pushes the new
 * value to the wrapped axis, then stores it and raises DirectionChanged, so subscribers see the
 * axis already inverted. Disposal releases the wrapped axis, the zoom and every element.
 */
namespace Minoza.Model.Layout.Axes
{
    using System;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.Model.Data;
    using Minoza.Model.Display.Palette;
    using Minoza.Model.Layout;

    /// <summary>
    /// Display axis where displayed elements are drawn.
    /// </summary>
    internal sealed class DisplayAxis : IInternalDisplayAxis
    {
        /// <summary>
        /// Wrapper created in the constructor. The Direction setter writes to it, and both
        /// reference-axis getters return it rather than the axis passed in.
        /// </summary>
        private readonly InvertibleAxis _referenceAxis;
        private DockPosition _dockPosition;
        private Orientation _orientation;
        private Direction _direction;

        /// <inheritdoc />
        public event Action DirectionChanged;

        /// <inheritdoc />
        public IInternalAxis InternalReferenceAxis => _referenceAxis;

        /// <inheritdoc />
        IAxis IDisplayAxis.ReferenceAxis => _referenceAxis;

        /// <inheritdoc />
        public IInternalAxisZoom InternalZoom { get; }

        /// <inheritdoc />
        IAxisZoom IDisplayAxis.Zoom => InternalZoom;

        /// <inheritdoc />
        public DisplayAxisElementCollection Elements { get; }

        /// <inheritdoc />
        IInternalDisplayAxisElementCollection IInternalDisplayAxis.InternalElements => Elements;

        /// <inheritdoc />
        IObservableReadOnlyList<IDisplayAxisElement> IDisplayAxis.Elements => Elements;

        /// <inheritdoc />
        public DockPosition DockPosition
        {
            get => _dockPosition;
            set => _dockPosition = value;
        }

        /// <inheritdoc />
        public Direction Direction
        {
            get => _direction;
            set
            {
                // Assigning the current direction does nothing: the reference axis is not written
                // and no event is raised.
                if (value == _direction)
                {
                    return;
                }

                // The reference axis is inverted to match the new direction (hence the name).
                _referenceAxis.Direction = value;
                _direction = value;
                // Raised only after both the wrapped axis and the field hold the new value.
                DirectionChanged?.Invoke();
            }
        }

        /// <inheritdoc />
        public Orientation Orientation
        {
            get => _orientation;
            set => _orientation = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAxis"/> class.
        /// </summary>
        /// <param name="referenceAxis">The axis being displayed.</param>
        /// <param name="referenceZoom">The zoom applied on the axis.</param>
        public DisplayAxis(
            IInternalAxis referenceAxis,
            IInternalAxisZoom referenceZoom)
        {
            if (referenceAxis == null)
            {
                throw new ArgumentNullException(nameof(referenceAxis));
            }

            // The caller's axis is reached only through this wrapper, so direction changes go
            // through InvertibleAxis.
            _referenceAxis = new InvertibleAxis(referenceAxis);
            InternalZoom = referenceZoom;

            Elements = new DisplayAxisElementCollection();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposes the wrapper created in the constructor, then the zoom, then the element
            // collection, which in turn disposes each element.
            InternalReferenceAxis.Dispose();
            InternalZoom.Dispose();
            Elements.Dispose();
        }

        /// <inheritdoc />
        public void SetRulerColor(Color color)
        {
            foreach (var element in Elements)
            {
                // Null entries and elements without a ruler are skipped, so the color reaches only
                // elements that have a ruler.
                if (element?.Ruler is null)
                {
                    continue;
                }

                element.Ruler.Color.Value = color;
            }
        }
    }
}
