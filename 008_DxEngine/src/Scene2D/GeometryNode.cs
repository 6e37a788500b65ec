/*
 * Draws a Direct2D geometry as a scene node, stroked or filled with one solid-colour brush created
 * at construction. Each Render wraps the geometry in a TransformedGeometry built from WorldMatrix,
 * draws it, then recomputes the bounding rectangle from the transformed bounds before calling the
 * base render.
 */
using DxEngine.Direct3D;
using SharpDX;
using SharpDX.Direct2D1;

namespace DxEngine.Scene2D
{
    public class GeometryNode : SceneNode
    {
        private SolidColorBrush _colorBrush;
        public Geometry Geometry { get; set; }
        public Color Color { get; set; }
        public GeometryRenderType RenderType { get; set; }
        public float BoundingScale { get; set; }

        public GeometryNode(Scene scene, Geometry geometry, Vector2 position, Color color, GeometryRenderType renderType, float boundingScale) : base(scene)
        {
            Geometry = geometry;
            Position = position;
            Color = color;
            RenderType = renderType;
            BoundingScale = boundingScale;
            ComputeBoundingRect(geometry.GetBounds(), boundingScale);
            // The brush is created once against Scene.RenderTarget2D and reused by every Render
            // call, so it is released in Dispose rather than per frame.
            _colorBrush = new SolidColorBrush(Scene.RenderTarget2D, Color);
        }

        public override void Dispose()
        {
            base.Dispose();

            D3D.Disposer(ref _colorBrush, null);
        }

        public override void ComputeBoundingRectTransform()
        {
           // Not supported for geometry
        }

        public override void Render()
        {
            // Color can change after construction, so the brush colour is copied from it on every
            // frame.
            _colorBrush.Color = Color;
            using (var transformedGeometry = new TransformedGeometry(Scene.Factory2D, Geometry, WorldMatrix))
            {
                // Renders geometry
                switch (RenderType)
                {
                    // A RenderType other than Draw or Fill draws nothing, though the bounds below
                    // are still updated.
                    case GeometryRenderType.Draw:
                        Scene.RenderTarget2D.DrawGeometry(transformedGeometry, _colorBrush);
                        break;
                    case GeometryRenderType.Fill:
                        Scene.RenderTarget2D.FillGeometry(transformedGeometry, _colorBrush);
                        break;
                }

                // Bounds come from the transformed geometry, so they follow the current world
                // matrix; before the first render they come from the untransformed bounds set in
                // the constructor.
                ComputeBoundingRect(transformedGeometry.GetBounds(), BoundingScale);
            }
            base.Render();
        }
    }
}
