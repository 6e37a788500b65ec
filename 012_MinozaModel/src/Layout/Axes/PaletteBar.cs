namespace Minoza.Model.Layout.Axes
{
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.Model.Display.Palette;
    using Minoza.Model.Tool;

    /// <summary>
    /// Implementation of palette bar including the model palette used for color transformation.
    /// </summary>
    internal sealed class PaletteBar : IPaletteBar
    {
        private readonly SwappableValueProperty<IPalette> _modelPalette;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaletteBar"/> class.
        /// </summary>
        public PaletteBar()
        {
            // Starts with a local property holding null, so the model palette stays null until a
            // value is set or a source is bound.
            var defaultModelPalette = CreateDefaultModelPalette();
            _modelPalette = new SwappableValueProperty<IPalette>(defaultModelPalette);
        }

        /// <inheritdoc />
        public IValueProperty<IPalette> ModelPalette => _modelPalette;

        /// <inheritdoc />
        public void BindModelPalette(IValueProperty<IPalette> modelPalette)
        {
            // Replaces the source that ModelPalette reads and writes through; SetModelPalette on
            // the collection writes to whichever source is bound.
            _modelPalette.SwapSource(modelPalette, true);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _modelPalette.Dispose();
        }

        private static SimpleValueProperty<IPalette> CreateDefaultModelPalette()
        {
            // Captured by the closures below, so each default property keeps its own storage.
            IPalette palette = null;

            return new SimpleValueProperty<IPalette>(() => palette, value => palette = value, () => false);
        }
    }
}
