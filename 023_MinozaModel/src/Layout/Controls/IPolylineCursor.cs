/*
 * Describes a cursor drawn as segments, each a list of two-dimensional points, with color,
 * contrast color, dash style, thickness and blinking, a label placed by LabelStackAnchor, an
 * optional projected 3D anchor point and a linked control interaction.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Minoza.Model.Layout.Controls
{
    public interface IPolylineCursor
    {
        event Action Changed;

        Color Color { get; }
        Color ContrastColor { get; }
        int DashSize { get; }
        LineStyle DashStyle { get; }
        int Thickness { get; }
        Boolean IsBlinking { get; }

        string Label { get; }
        LabelStackAnchor LabelStackAnchor { get; }
        int FontSize { get; }

        IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments { get; }

        IControlInteraction ControlInteraction { get; }

        Vector3D? ProjectedThreeDimensionalAnchorPoint { get; }

        /// <summary>
        /// Receives mouse movement as a WPF Point.
        /// </summary>
        void OnMouseMoveAt(Point pointRatio);
    }
}
