/*
 * Forms a tree of drawable nodes that Scene renders, hit-tests and feeds mouse events to. Each
 * node's children live in a list guarded by a lock, and rendering, enumeration, hit testing and
 * disposal all walk that list under it. A node's placement is the translation of its WorldMatrix,
 * and its world-space bounding rectangle, kept in step with that position, is what hit testing
 * checks. The mouse methods do nothing by default and are meant for overriding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;
using Point = System.Windows.Point;

namespace DxEngine.Scene2D
{
    public class SceneNode : IDisposable
    {
        private readonly List<SceneNode> _children;
        private RectangleF _boundingRect;
        private readonly object _childrenLock = new object();

        protected Scene Scene { get; }
        public SceneNode Parent { get; set; }
        /// <summary>
        /// Reading and writing only the translation of WorldMatrix; setting it also moves the
        /// bounding rectangle.
        /// </summary>
        public Vector2 Position
        {
            get => WorldMatrix.TranslationVector;
            set => SetPosition(value);
        }
        public Matrix3x2 WorldMatrix { get; set; }
        public RectangleF BoundingRect => _boundingRect;
        public bool NeedToDrawBoundingRectForDebug { get; set; }
        public bool IsMouseOver { get; set; }

        public bool IsVisible { get; set; }

        public SceneNode(Scene scene)
        {
            Scene = scene;
            _children = new List<SceneNode>();
            IsVisible = true;
            WorldMatrix = Matrix3x2.Identity;
        }
        private void SetPosition(Vector2 point)
        {
            Matrix3x2 local = WorldMatrix;
            local.TranslationVector = point;
            WorldMatrix = local;
            // Keeps hit testing in step with the new position.
            ComputeBoundingRectTransform();
        }

        public virtual void PreRender() { }
        public virtual void Render()
        {
            lock (_childrenLock)
            {
                // Children are drawn in list order, so later children paint over earlier ones.
                foreach (var node in _children)
                {
                    // PreRender and PostRender run even for invisible children; only Render is
                    // skipped.
                    node.PreRender();
                    if (node.IsVisible)
                    {
                        node.Render(); // 부모 Node를 먼저 Rendering하고 자식 Node들을 Rendering (Painters algorithm, Depth sorting)
                    }
                    node.PostRender();
                }
            }

            if (!NeedToDrawBoundingRectForDebug) return;
            // A new brush is created and released on every frame the debug outline is drawn.
            using (SolidColorBrush b = new SolidColorBrush(Scene.RenderTarget2D, Color.DeepPink))
                Scene.RenderTarget2D.DrawRectangle(_boundingRect, b);
        }

        /// <summary>
        /// Unlike Render, this ignores IsVisible and skips the PreRender/PostRender hooks.
        /// </summary>
        public virtual void RenderChildren()
        {
            lock (_childrenLock)
            {
                foreach (var node in _children)
                {
                    node.Render();
                }
            }
        }

        public virtual void PostRender() { }

        public IEnumerable<SceneNode> EnumerateChildren()
        {
            // The lock is held for as long as the caller iterates, so other threads adding,
            // removing or rendering wait until the loop ends.
            lock (_childrenLock)
            {
                foreach (SceneNode node in _children)
                {
                    yield return node;
                }
            }
        }

        public virtual void AddChild(SceneNode childNode)
        {
            childNode.Parent = this;
            lock (_childrenLock)
            {
                _children.Add(childNode);
            }
        }

        public virtual void InsertChild(int index, SceneNode childNode)
        {
            childNode.Parent = this;
            lock (_childrenLock)
            {
                _children.Insert(index, childNode);
            }
        }

        public virtual void RemoveChild(SceneNode childNode)
        {
            lock (_childrenLock)
            {
                _children.Remove(childNode);
            }
        }

        public virtual void ClearChildren()
        {
            lock (_childrenLock)
            {
                _children.Clear();
            }
        }

        public  virtual void Dispose()
        {
            lock (_childrenLock)
            {
                // Disposal recurses through the whole subtree; the list itself is left as is.
                foreach (var node in _children)
                    node.Dispose();
            }
        }

        public virtual bool IsInside(Point point) => IsInside(new Vector2((float)point.X, (float)point.Y));
        public virtual bool IsInside(Vector2 point)
        {
            // The point arrives in client pixels and is mapped to world space because the bounding
            // rectangle is in world units.
            Scene.ClientToWorld(ref point);
            return (IsVisible && _boundingRect.Contains(point));
        }

        public virtual SceneNode FindNodeFromPoint(Point point)
        {
            Vector2 pt;
            pt.X = (float)point.X;
            pt.Y = (float)point.Y;

            return FindNodeFromVector(pt);
        }

        public virtual SceneNode FindNodeFromVector(Vector2 point)
        {
            lock (_childrenLock)
            {
                // A node that contains the point wins over its children; otherwise children are
                // searched from last to first, matching draw order, so the topmost hit is
                // returned.
                return IsInside(point) ? this : _children.AsEnumerable().Reverse().Select((node) => node.FindNodeFromVector(point)).FirstOrDefault((retObj) => (retObj != null));
            }
        }

        // This function can be overridden to apply specific behaviors (influence by zoom factor for instance ...)
        public virtual void ComputeBoundingRectTransform()
        {
            // Only the location follows the world translation; the size stays as last computed.
            RectangleF tmp = _boundingRect;
            tmp.Location = WorldMatrix.TranslationVector;
            _boundingRect = tmp;
        }

        /// <summary>
        /// Stores the given bounds, inflated by the given amount, in _boundingRect
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="scale"></param>
        public void ComputeBoundingRect(RectangleF bounds, float scale)
        {
            _boundingRect = bounds;
            // Inflate grows each side by scale; bounds (10,10,20,20) with scale 2 become
            // (8,8,24,24).
            _boundingRect.Inflate(scale, scale);
        }

        public void ComputeBoundingRect(RawRectangleF bounds, float scale)
        {
            // Converts edge coordinates to location plus size; Left 10, Right 30 gives Width 20.
            RectangleF rect = new RectangleF(bounds.Left, bounds.Top, bounds.Right - bounds.Left,  bounds.Bottom - bounds.Top);
            ComputeBoundingRect(rect, scale);
        }

        #region Mouse Event

        // ReSharper disable once UnusedParameter.Global
        public virtual void OnMouseOver(Vector2 point) { }
        /// <summary>
        /// Called by Scene when hover moves to another node or the pointer leaves the control.
        /// </summary>
        public virtual void OnMouseLeave() { }
        // ReSharper disable once UnusedParameter.Global
        public virtual bool OnMouseMove(Vector2 point) { return false; }

        // ReSharper disable once UnusedParameter.Global
        public virtual void OnMouseDown(Vector2 point) { }
        // ReSharper disable once UnusedParameter.Global
        public virtual void OnLeftMouseDown(Vector2 point) { }
        // ReSharper disable once UnusedParameter.Global
        public virtual void OnRightMouseDown(Vector2 point) { }

        // ReSharper disable once UnusedParameter.Global
        public virtual void OnMouseUp(Vector2 point) { }
        // ReSharper disable once UnusedParameter.Global
        public virtual void OnLeftMouseUp(Vector2 point) { }
        // ReSharper disable once UnusedParameter.Global
        public virtual void OnRightMouseUp(Vector2 point) { }

        #endregion
    }
}
