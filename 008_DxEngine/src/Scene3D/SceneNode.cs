using System;
using System.Collections.Generic;
using SharpDX;
using Matrix = SharpDX.Matrix;
using Vector3 = SharpDX.Vector3;

namespace DxEngine.Scene3D
{
    /// <summary>
    /// Tree node holding a world matrix; the base class draws nothing and only drives its children.
    /// </summary>
    public class SceneNode : IDisposable
    {
        protected IScene3D Scene { get; }
        public List<SceneNode> Childrens { get; set; }

        public SceneNode Parent { get; set; }
        public int ActorId { get; set; }


        public Matrix ToWorld { get; set; }
        public Vector3 Position
        {
            get { return ToWorld.TranslationVector; }
            set { SetPosition(value); }
        }

        public Vector3 Scale
        {
            get { return ToWorld.ScaleVector; }
            set { SetScale(value); }
        }
        public Matrix FromWorld { get; set; }


        public string Name { get; set; }
        public int Id { get; set; }
        public bool HasAlpha { get; set; }
        public bool IsVisible { get; set; }

        public SceneNode(IScene3D scene)
        {
            Scene = scene;
            Childrens = new List<SceneNode>();
            IsVisible = true;
            ActorId = -1;
            ToWorld = Matrix.Identity;
        }

        public void SetPosition(Vector3 pos)
        {
            // ToWorld is a struct property, so it is copied, changed and assigned back; setting
            // TranslationVector on the property directly would not compile.
            var toWorld = ToWorld;
            toWorld.TranslationVector = pos;
            ToWorld = toWorld;
        }

        public void SetScale(Vector3 scale)
        {
            var toWorld = ToWorld;
            // ScaleVector writes only M11, M22 and M33, the same cells a rotation uses.
            toWorld.ScaleVector = scale;
            ToWorld = toWorld;
        }


        public virtual void Update(int deltaMs)
        {
            foreach (var child in Childrens)
                child.Update(deltaMs);
        }

        /// <summary>
        /// Called before rendering an object.
        /// Allows the object to make last-minute changes before it is rendered (e.g. change world matrix, color, whatever)
        /// </summary>
        public virtual void PreRender()
        {
        }

        /// <summary>
        /// Renders all scene nodes recursively, render states are managed for each node automatically.
        /// This function sets rendering states, calls Render() and then renders all children.
        /// Do not override this function to draw nodes, override the Render() function instead.
        /// </summary>
        public virtual void Render()
        {
            // Every child gets PreRender and PostRender even when hidden; visibility skips its
            // Render, which draws the child and, through this method, its own children.
            foreach (var child in Childrens)
            {
                child.PreRender();

                if (child.IsVisible)
                {
                    child.Render();
                }

                child.PostRender();
            }
        }

        public virtual void RenderChildren()
        {
            // Calls Render directly, without PreRender, PostRender or the visibility check.
            foreach (var child in Childrens)
                child.Render();
        }

        /// <summary>
        /// Called after rendering an object.
        /// Allows the object to reset any changes it made back to a known state.
        /// </summary>
        public virtual void PostRender()
        {

        }

        public virtual void AddChild(SceneNode childNode)
        {
            // No duplicate check: a node added twice is rendered and disposed twice.
            childNode.Parent = this;
            Childrens.Add(childNode);
        }

        public virtual void RemoveChild(SceneNode childNode)
        {
            // Removes only the first matching entry.
            Childrens.Remove(childNode);
        }

        public virtual void Dispose()
        {
            // Subclasses call this first, so children are disposed before the node's own
            // resources.
            foreach (var child in Childrens)
                child.Dispose();
        }
    }
}
