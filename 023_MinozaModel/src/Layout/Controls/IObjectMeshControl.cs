/*
 * Describes a mesh object for rendering through its mesh parameters, transformation matrix, colors
 * and render order, and whether a model-to-renderer transformation is needed.
 */
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using System;

namespace Minoza.Model.Layout.Controls
{
    public interface IObjectMeshControl
    {
        event Action Changed;

        Color Color { get; }
        Color EdgesColor { get; }
        int RenderOrder { get; }
        IMeshParameters MeshParameters { get; }
        TransformationMatrix TransformationMatrix { get; }
        bool NeedModelToRendererTransformation { get; }
    }
}
