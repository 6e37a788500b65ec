/*
 * Keeps a tree of scene nodes and a 2D pan/zoom view over it, and routes WPF mouse input to both.
 * The render target's Transform is the single source of truth for the view: Zoom, Pan,
 * EnforceWorkArea and the ClientToWorld/WorldToClient helpers all read or rewrite it, and mouse
 * positions arrive in client pixels before being mapped through it. A mouse press picks a node (or
 * the captured node), moves drive hover state, node dragging or view panning, and the release
 * delivers the up events and clears the selection. When the zoom rectangle mode is on, a drag on
 * empty space draws a client-space rectangle that, on release, becomes a zoom and recenter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DxEngine.Direct3D;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;
using Point = System.Windows.Point;

namespace DxEngine.Scene2D
{
    public class Scene : D2D
    {
        #region Field

        private bool _isUseZoomRectangle;
        /// <summary>
        /// Multiplier applied per wheel notch: 1.05 zooms in, its reciprocal (about 0.952) zooms
        /// out.
        /// </summary>
        protected Vector2 ZoomFactor;

        /// <summary>
        /// Rubber-band rectangle in client pixels, drawn under an identity transform and only
        /// mapped to world space in UpdateZoomRect.
        /// </summary>
        protected RectangleF ZoomRect;
        /// <summary>
        /// True only between a press on empty space and the release, while a zoom rectangle is
        /// being dragged.
        /// </summary>
        protected bool NeedZoomRect;
        /// <summary>
        /// Client-space anchor of the zoom rectangle, set where the press happened.
        /// </summary>
        protected Vector2 ZoomRectLastPos;
        protected SolidColorBrush ZoomRectBrush;

        /// <summary>
        /// Upper limit for the transform's scale; Zoom and UpdateZoomRect reject or shrink steps
        /// that would reach it.
        /// </summary>
        protected Vector2 MaxZoomFactor;

        /// <summary>
        /// When set, this node receives every press instead of the hit-tested node and hover
        /// updates are suspended; pass null to Capture to release it.
        /// </summary>
        private SceneNode _capturedNode;
        private RawColor4 _zoomRectColor;

        #endregion

        #region Event

        public event EventHandler<MouseWheelEventArgs> MouseWheel;
        public event EventHandler<MouseButtonEventArgs> MouseDown;
        public event EventHandler<MouseButtonEventArgs> MouseUp;
        public event EventHandler<MouseEventArgs> MouseMove;

        #endregion

        /// <summary>
        /// Node found under the pointer on the previous move, compared against the current one to
        /// decide whether a redraw is needed.
        /// </summary>
        private SceneNode _oldSelectedNode;


        #region Property

        public SceneNode RootNode { get; }
        /// <summary>
        /// Set on press and cleared on release, so a non-null value means a node is being dragged;
        /// it also suppresses panning and zoom rectangles.
        /// </summary>
        public SceneNode SelectedNode { get; private set; }
        public RawColor4 ZoomRectangleColor
        {
            get => _zoomRectColor;
            // The brush is created on the first assignment, which the constructor performs, so
            // later sets only recolor it.
            set
            {
                _zoomRectColor = value;
                if (ZoomRectBrush == null)
                    ZoomRectBrush = new SolidColorBrush(RenderTarget2D, _zoomRectColor);
                ZoomRectBrush.Color = _zoomRectColor;
            }
        }

        protected bool UseVisibleArea { get; set; }
        protected bool UseDefaultZoomBehavior { get; set; }
        protected bool UseDefaultPanBehavior { get; set; }
        protected bool UseZoomRectangle
        {
            get => _isUseZoomRectangle;
            // Turning the rectangle mode on disables default panning because both are driven by a
            // left-button drag; turning it off discards any pending rectangle.
            set
            {
                _isUseZoomRectangle = value;
                if (_isUseZoomRectangle)
                    UseDefaultPanBehavior = false;
                else
                {
                    ZoomRect = RectangleF.Empty;
                }
            }
        }
        protected Vector2 LastPosition { get; set; }
        /// <summary>
        /// World-space delta between the last two mouse positions, reused both for panning and for
        /// dragging the selected node.
        /// </summary>
        protected Vector2 PanOffset { get; set; }

        #endregion

        #region Constructor

        public Scene()
        {
            UseDefaultZoomBehavior = true;
            UseDefaultPanBehavior = true;
            UseZoomRectangle = false;

            ZoomFactor = new Vector2(1.05f, 1.05f);
            MaxZoomFactor = new Vector2(100f);
            LastPosition = Vector2.Zero;

            NeedZoomRect = false;
            ZoomRectangleColor = Color.Yellow;
            ZoomRect = RectangleF.Empty;

            RootNode = new SceneNode(this);

            _oldSelectedNode = null;
        }

        #endregion

        public void Capture(SceneNode captureTarget)
        {
            _capturedNode = captureTarget;
        }

        #region Override

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RootNode.Dispose();
                D3D.Disposer(ref ZoomRectBrush);
            }
            base.Dispose(disposing);
        }

        public override void RenderScene(DrawEventArgs args)
        {
            // Nodes are drawn first so the zoom rectangle overlay ends up on top.
            RootNode.Render();
            RenderZoomVisual();
        }


        #region Pan, Zoom, ZoomRect

        protected virtual void RenderZoomRect(RawColor4 color)
        {
            // The color is a local copy, so the fill uses about 29% opacity and the outline full
            // opacity without changing ZoomRectangleColor.
            color.A = 75f / 255f;
            ZoomRectBrush.Color = color;
            RenderTarget2D.FillRectangle(ZoomRect, ZoomRectBrush);
            color.A = 1f;
            ZoomRectBrush.Color = color;
            RenderTarget2D.DrawRectangle(ZoomRect, ZoomRectBrush);
        }

        public override void OnMouseWheel(UIElement ui, MouseWheelEventArgs e)
        {
            base.OnMouseWheel(ui, e);

            Vector2 pos = GetMousePosition(ui, e);
            if (UseDefaultZoomBehavior)
            {
                Vector2 actualCoord = ClientToWorld(pos);
                Vector2 zoom;
                // Positive delta zooms in; negative delta applies the reciprocal so one notch in
                // and one notch out cancel out.
                zoom.X = e.Delta > 0 ? ZoomFactor.X : 1 / ZoomFactor.X;
                zoom.Y = e.Delta > 0 ? ZoomFactor.Y : 1 / ZoomFactor.Y;
                // Zooming around the world point under the cursor keeps that point fixed on
                // screen.
                Zoom(actualCoord, zoom);
            }
            MouseWheel?.Invoke(ui, e);
        }

        public override void OnMouseDown(UIElement ui, MouseButtonEventArgs e)
        {
            base.OnMouseDown(ui, e);
            MouseDown?.Invoke(ui, e);

            LastPosition = GetMousePosition(ui, e);

            // A captured node takes precedence over hit testing; with nothing under the pointer
            // SelectedNode becomes null, which later enables panning or a zoom rectangle.
            SelectedNode = _capturedNode ?? RootNode.FindNodeFromVector(LastPosition);
            if (e.ChangedButton == MouseButton.Left)
                SelectedNode?.OnLeftMouseDown(LastPosition);
            else if (e.ChangedButton == MouseButton.Right)
                SelectedNode?.OnRightMouseDown(LastPosition);
            // Button-specific handlers run before the generic OnMouseDown.
            SelectedNode?.OnMouseDown(LastPosition);

            // Runs after selection because it only starts a rectangle when no node was selected.
            ZoomRectMouseDown(LastPosition);               
        }
        public override void OnMouseUp(UIElement ui, MouseButtonEventArgs e)
        {
            base.OnMouseUp(ui, e);
            MouseUp?.Invoke(ui, e);

            // The zoom rectangle is finished regardless of any selected node.
            ZoomRectMouseUp();

            if (SelectedNode != null)
            {
                Vector2 point = GetMousePosition(ui, e);

                // The second release of a left double-click skips the node's up handlers, but the
                // selection is still cleared below.
                if (!(e.ChangedButton == MouseButton.Left && e.ClickCount == 2))
                {
                    if (e.ChangedButton == MouseButton.Left)
                        SelectedNode.OnLeftMouseUp(point);
                    else if (e.ChangedButton == MouseButton.Right)
                        SelectedNode.OnRightMouseUp(point);
                    SelectedNode.OnMouseUp(point);
                }

                SelectedNode = null;
            }    
        }
        public override void OnMouseMove(UIElement ui, MouseEventArgs e)
        {
            base.OnMouseMove(ui, e);
            MouseMove?.Invoke(ui, e);

            Vector2 pos = GetMousePosition(ui, e);
            Vector2 current = ClientToWorld(pos);
            Vector2 prev = ClientToWorld(LastPosition);
            // Both positions are mapped with the current transform, so at scale 2 a 10 pixel move
            // yields a world offset of 5.
            PanOffset = current - prev;
            // Panning by the world delta moves the content exactly with the cursor; it only
            // happens with the left button down, no node selected and default panning enabled.
            if (e.LeftButton == MouseButtonState.Pressed && SelectedNode == null && UseDefaultPanBehavior)
                Pan(PanOffset);

            // Updated every move so the next delta is measured from here.
            LastPosition = pos;

            // Hover tracking is frozen while a node is captured.
            if (_capturedNode == null)
                OnMouseOverLeave(pos);
            ZoomRectMouseMove(pos, e);

            if (SelectedNode == null)
                return;
            // A node returning false from OnMouseMove is dragged by the same world delta;
            // returning true means the node handled the move itself.
            if (!SelectedNode.OnMouseMove(pos))
                SelectedNode.Position += PanOffset;
        }

        public override void OnMouseLeave(UIElement ui, MouseEventArgs e)
        {
            // When the pointer leaves the control, every hovered direct child of the root except
            // the captured one gets its leave notification.
            foreach (SceneNode node in RootNode.EnumerateChildren().Where((n) => n != _capturedNode && n.IsMouseOver))
            {
                node.IsMouseOver = false;
                node.OnMouseLeave();
            }
        }

        #endregion

        private void OnMouseOverLeave(Vector2 point)
        {
            SceneNode node = RootNode.FindNodeFromVector(point);
            // Only a change of hovered node requests a redraw, so moving within one node does not.
            IsNeedToInvalidateRenderer = (node != _oldSelectedNode);
            _oldSelectedNode = node;

            // Clears hover from every other direct child of the root before marking the new one.
            foreach (SceneNode childNode in RootNode.EnumerateChildren().Where((n) => n != node && n.IsMouseOver))
            {
                childNode.IsMouseOver = false;
                childNode.OnMouseLeave();
            }

            if (node == null)
                return;

            node.IsMouseOver = true;
            // Called on every move while over the node, not only on entry.
            node.OnMouseOver(point);
        }

        #region Coordinate Transformation

        public Vector2 GetMousePosition(UIElement ui, MouseEventArgs e)
        {
            // A Point stored in the element's Tag overrides the event position; otherwise the
            // position relative to the element is used.
            Point pos = ((FrameworkElement)ui).Tag as Point? ?? e.GetPosition(ui);
            return new Vector2((float)pos.X, (float)pos.Y);
        }

        /// <summary>
        /// Convert client coordinates to world coordinates.
        /// This is performed by applying the inverted render target transform.
        /// </summary>
        /// <param name="point">Point to convert</param>
        public void ClientToWorld(ref Vector2 point)
        {
            // The inverse of the view transform maps client pixels back to world units.
            Matrix3x2 worldMatrix = Matrix3x2.Invert(RenderTarget2D.Transform);
            Matrix3x2.TransformPoint(ref worldMatrix, ref point, out point);
        }

        /// <summary>
        /// Convert client coordinates to world coordinates.
        /// This is performed by applying the inverted render target transform.
        /// </summary>
        /// <param name="point">Point to convert</param>
        public Vector2 ClientToWorld(Vector2 point)
        {
            return Matrix3x2.TransformPoint(Matrix3x2.Invert(RenderTarget2D.Transform), point);
        }

        /// <summary>
        /// Convert client coordinates to world coordinates.
        /// This is performed by applying the inverted render target transform.
        /// </summary>
        /// <param name="rect">Rectangle to convert</param>
        public void ClientToWorld(ref RectangleF rect)
        {
            // Only the two corners are mapped and the size is rebuilt from them, which matches the
            // true mapped rectangle when the transform only scales and translates.
            Vector2 upperLeft = new Vector2(rect.X, rect.Y);
            Vector2 lowerRight = new Vector2(rect.X + rect.Width, rect.Y + rect.Height);

            ClientToWorld(ref upperLeft);
            ClientToWorld(ref lowerRight);

            rect.X = upperLeft.X;
            rect.Y = upperLeft.Y;
            rect.Width = lowerRight.X - upperLeft.X;
            rect.Height = lowerRight.Y - upperLeft.Y;
        }

        /// <summary>
        /// Convert client coordinates to world coordinates.
        /// This is performed by applying the inverted render target transform.
        /// </summary>
        /// <param name="rect">Rectangle to convert</param>
        public RectangleF ClientToWorld(RectangleF rect)
        {
            RectangleF r = rect;
            ClientToWorld(ref r);
            return r;
        }

        /// <summary>
        /// Convert world coordinates to client coordinates.
        /// This is performed by applying the render target's transform.
        /// </summary>
        /// <param name="point">Point to convert</param>
        public void WorldToClient(ref Vector2 point)
        {
            Matrix3x2 worldMatrix = RenderTarget2D.Transform;
            Matrix3x2.TransformPoint(ref worldMatrix, ref point, out point);
        }

        /// <summary>
        /// Convert world coordinates to client coordinates.
        /// This is performed by applying the render target's transform.
        /// </summary>
        /// <param name="point">Point to convert</param>
        public Vector2 WorldToClient(Vector2 point)
        {
            return Matrix3x2.TransformPoint(RenderTarget2D.Transform, point);
        }

        /// <summary>
        /// Convert world coordinates to client coordinates.
        /// This is performed by applying the render target's transform.
        /// </summary>
        /// <param name="rect">Rectangle to convert</param>
        public void WorldToClient(ref RectangleF rect)
        {
            Vector2 upperLeft = new Vector2(rect.X, rect.Y);
            Vector2 lowerRight = new Vector2(rect.X + rect.Width, rect.Y + rect.Height);

            WorldToClient(ref upperLeft);
            WorldToClient(ref lowerRight);

            rect.X = upperLeft.X;
            rect.Y = upperLeft.Y;
            rect.Width = lowerRight.X - upperLeft.X;
            rect.Height = lowerRight.Y - upperLeft.Y;
        }

        /// <summary>
        /// Convert world coordinates to client coordinates.
        /// This is performed by applying the render target's transform.
        /// </summary>
        /// <param name="rect">Rectangle to convert</param>
        public RectangleF WorldToClient(RectangleF rect)
        {
            RectangleF r = rect;
            WorldToClient(ref r);
            return r;
        }

        /// <summary>
        /// Normalizes a rectangle ensuring that width and height are 
        /// non-negative.
        /// </summary>
        /// <param name="rect">Rectangle to normalize</param>
        public void NormalizeRectangle(ref RectangleF rect)
        {
            // A negative extent is flipped by moving the origin; for example X=100, Width=-30
            // becomes X=70, Width=30.
            if (rect.Width < 0)
            {
                rect.X += rect.Width;
                rect.Width *= -1;
            }
            if (rect.Height < 0)
            {
                rect.Y += rect.Height;
                rect.Height *= -1;
            }
        }

        #endregion

        public void Zoom(Vector2 centerPoint, Vector2 scaleFactor)
        {
            Matrix3x2 matrix = RenderTarget2D.Transform;

            // A step that would reach the maximum is replaced by 1 on that axis; for example scale
            // 99 times 1.05 gives 103.95, so that axis does not zoom.
            float zoomX = MaxZoomFactor.X > matrix.ScaleVector.X * scaleFactor.X ? scaleFactor.X : 1f;
            float zoomY = MaxZoomFactor.Y > matrix.ScaleVector.Y * scaleFactor.Y ? scaleFactor.Y : 1f;

            Matrix3x2 translation1 = Matrix3x2.Translation(-centerPoint);

            Matrix3x2 scale = Matrix3x2.Scaling(zoomX, zoomY);

            Matrix3x2 translation2 = Matrix3x2.Translation(centerPoint);

            // Points are row vectors, so this moves the center to the origin, scales, moves back,
            // then applies the existing view.
            RenderTarget2D.Transform = translation1 * scale * translation2 * matrix;
            EnforceWorkArea();
        }

        public void Pan(Vector2 offset)
        {
            var matrix = RenderTarget2D.Transform;
            Matrix3x2 pan = Matrix3x2.Translation(offset);
            // The translation is applied before the existing view, so the offset is in world
            // units.
            RenderTarget2D.Transform = pan * matrix;
            EnforceWorkArea();
        }


        private void EnforceWorkArea()
        {
            // Without UseVisibleArea, zoom and pan are unbounded except by the per-step checks in
            // Zoom.
            if (!UseVisibleArea)
                return;

            Size2F viewportRect = RenderTarget2D.Size;
            Matrix3x2 matrix = RenderTarget2D.Transform;
            Vector2 translationVector = matrix.TranslationVector;
            Vector2 scaleVector = matrix.ScaleVector;

            // Scale is kept between 1 and MaxZoomFactor on each axis, so the view can never zoom
            // out past the original size.
            scaleVector.X = Math.Max(1.0f, scaleVector.X);
            scaleVector.Y = Math.Max(1.0f, scaleVector.Y);
            scaleVector.X = Math.Min(MaxZoomFactor.X, scaleVector.X);
            scaleVector.Y = Math.Min(MaxZoomFactor.Y, scaleVector.Y);

            translationVector.X = Math.Min(0, translationVector.X);
            translationVector.Y = Math.Min(0, translationVector.Y);

            // Lowest allowed translation keeps the scaled content covering the viewport; with
            // width 800 and scale 2 the X translation is held between -800 and 0.
            Vector2 maxTL = new Vector2(-viewportRect.Width * scaleVector.X + viewportRect.Width, -viewportRect.Height * scaleVector.Y + viewportRect.Height);
            translationVector.X = Math.Max(maxTL.X, translationVector.X);
            translationVector.Y = Math.Max(maxTL.Y, translationVector.Y);

            matrix.TranslationVector = translationVector;
            matrix.ScaleVector = scaleVector;
            RenderTarget2D.Transform = matrix;
        }


        protected void ResetPanZoom()
        {
            RenderTarget2D.Transform = Matrix3x2.Identity;
        }

        // ZoomRect 

        protected virtual void BeginUpdateZoomRect() {}
        /// <summary>
        /// Normalizing lets drags toward the top-left pass the size check in UpdateZoomRect;
        /// returning false in an override cancels the zoom.
        /// </summary>
        protected virtual bool EndUpdateZoomRect()
        {
            NormalizeRectangle(ref ZoomRect);
            return true;
        }

        protected virtual void ConstrainZoomRect(Vector2 point)
        {
            // The rectangle always runs from the anchor to the current point, so width and height
            // go negative when dragging up or left.
            ZoomRect.Location = ZoomRectLastPos;
            ZoomRect.Width = point.X - ZoomRectLastPos.X;
            ZoomRect.Height = point.Y - ZoomRectLastPos.Y;

            // Only the right and bottom edges are trimmed to the render size.
            if (ZoomRect.X + ZoomRect.Width > RenderSize.X)
                ZoomRect.Width -= ((ZoomRect.X + ZoomRect.Width) - RenderSize.X);
            if (ZoomRect.Y + ZoomRect.Height > RenderSize.Y)
                ZoomRect.Height -= ((ZoomRect.Y + ZoomRect.Height) - RenderSize.Y);

        }

        protected virtual void ConstrainZoomRectScaleFactor(ref Vector2 scaleFactor)
        {
            // Force a square zoom by using the same scale factor on both axes
            float val = Math.Min(scaleFactor.X, scaleFactor.Y);
            scaleFactor.X = val;
            scaleFactor.Y = val;
        }

        private void ZoomRectMouseDown(Vector2 point)
        {
            if (!UseZoomRectangle)
                return;
            ZoomRectLastPos = point;
            // A press that landed on a node does not start a rectangle.
            NeedZoomRect = (SelectedNode == null);
            ZoomRect = RectangleF.Empty;
            BeginUpdateZoomRect();
        }

        private void ZoomRectMouseUp()
        {
            if (!UseZoomRectangle || !NeedZoomRect)
                return;
            NeedZoomRect = false;
            // The flag is cleared first so the overlay stops drawing once the zoom is applied.
            if (EndUpdateZoomRect())
            {
                // Apply zoom rect
                UpdateZoomRect();
            }
        }

        private void RenderZoomVisual()
        {
            if (!UseZoomRectangle || !NeedZoomRect)
                return;
            // The rectangle is in client pixels, so it is drawn under identity and the view
            // transform is restored afterwards.
            RawMatrix3x2 saved = RenderTarget2D.Transform;
            RenderTarget2D.Transform = Matrix3x2.Identity;
            RenderZoomRect(ZoomRectangleColor);
            RenderTarget2D.Transform = saved;
        }


        private void UpdateZoomRect()
        {
            // Rectangles of one pixel or less, such as a plain click, are ignored.
            if (ZoomRect == RectangleF.Empty || ZoomRect.Width <= 1 || ZoomRect.Height <= 1)
                return;
            Vector2 pt;

            // Top-left corner in world space plus half the world-space size gives the rectangle's
            // world center.
            pt = ClientToWorld(ZoomRect.Location);
            RectangleF zoomRectWorld = ClientToWorld(ZoomRect);
            pt.X += zoomRectWorld.Width / 2.0f;
            pt.Y += zoomRectWorld.Height / 2.0f;

            Vector2 zoom;
            // Ratio of viewport to rectangle, reduced by ZoomFactor; an 800x600 viewport and a
            // 200x100 rectangle give about 3.81 and 5.71, which the square constraint turns into
            // 3.81 on both axes.
            zoom.X = RenderTarget2D.Size.Width / ZoomRect.Width / ZoomFactor.X;
            zoom.Y = RenderTarget2D.Size.Height / ZoomRect.Height / ZoomFactor.Y;

            // Constrain zoom ratio
            ConstrainZoomRectScaleFactor(ref zoom);

            Matrix3x2 matrix = RenderTarget2D.Transform;
            // If the step would reach the maximum it is shrunk to land just below it; at scale 50
            // a step of 3.81 becomes 2 divided by 1.05, about 1.905, so Zoom's own check accepts
            // it.
            zoom.X = MaxZoomFactor.X > matrix.ScaleVector.X * zoom.X ? zoom.X : (MaxZoomFactor.X / matrix.ScaleVector.X) / ZoomFactor.X;
            zoom.Y = MaxZoomFactor.Y > matrix.ScaleVector.Y * zoom.Y ? zoom.Y : (MaxZoomFactor.Y / matrix.ScaleVector.Y) / ZoomFactor.Y;
           
            Zoom(pt, zoom);

            // After zooming, the viewport center is mapped to world space and the view is panned
            // so the rectangle's center lands there.
            Vector2 center = new Vector2(RenderTarget2D.Size.Width / 2.0f, RenderTarget2D.Size.Height / 2.0f);
            ClientToWorld(ref center);
            Pan(center - pt);

            ZoomRect = RectangleF.Empty;
        }

        private void ZoomRectMouseMove(Vector2 point, MouseEventArgs e)
        {
            if (!UseZoomRectangle)
                return;
            // The rectangle only follows the pointer while a button is held and a rectangle drag
            // is active.
            if ((e.LeftButton != MouseButtonState.Pressed && e.RightButton != MouseButtonState.Pressed) || !NeedZoomRect)
                return;
            ConstrainZoomRect(point);
        }

        #endregion
    }
}
