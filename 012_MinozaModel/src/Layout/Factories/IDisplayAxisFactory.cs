using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    internal interface IDisplayAxisFactory
    {
        /// <summary>
        /// Creates an axis, initially linked to <paramref name="referenceGroupId"/> and <paramref name="referenceZoomPan"/>.
        /// </summary>
        IInternalDisplayAxis Create (AxisType type, uint referenceGroupId, IReadOnlyZoomPan referenceZoomPan);

        /// <summary>
        /// Creates an axis, initially linked to <paramref name="referenceGroupId"/> and <paramref name="referenceZoomPan"/>
        /// and with the specified <paramref name="orientation" />.
        /// </summary>
        IInternalDisplayAxis Create (AxisType type, uint referenceGroupId, IReadOnlyZoomPan referenceZoomPan,
                                     Orientation orientation);

        /// <summary>
        /// Creates an axis, disconnected to any external reference.
        /// </summary>
        IInternalDisplayAxis CreateDisconnected (AxisType type);

        /// <summary>
        /// Creates a scalable axis, which derives from <paramref name="scalingAxisSource" />.
        /// </summary>
        IInternalDisplayAxis CreateScalable (AxisType axisType, uint referenceGroupId,
                                             IReadOnlyZoomPan referenceZoomPan, IAxis scalingAxisSource);

        #region Palette Axes

        /// <summary>
        /// Creates a palette axis
        /// </summary>
        IInternalDisplayAxis Create (PaletteType type, uint referenceGroupId, IPalettesState referencePaletteState,
                                     IReadOnlyZoomPan referenceZoomPan);

        /// <summary>
        /// Create the model palette axis
        /// </summary>
        IInternalDisplayAxis CreateDisconnected (PaletteType type);

        #endregion Palette Axes
    }
}
