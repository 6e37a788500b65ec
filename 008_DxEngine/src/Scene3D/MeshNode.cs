/*
 * Scene node that draws one Model with the immediate context, its ToWorld matrix and the scene
 * camera's view and projection, then renders its children; Dispose releases children before the
 * model.
 */
using DxEngine.Direct3D;
using SharpDX;

namespace DxEngine.Scene3D
{
    public class MeshNode : SceneNode
    {
        public Model Model;

        public MeshNode(IScene3D scene, Model model) : base(scene)
        {
            Model = model;
        }

        public override void Render()
        {
            Model.Render(Scene.D3DDevice.ImmediateContext, ToWorld, Scene.Camera.View, Scene.Camera.Projection);
            base.Render();
        }

        public override void Dispose()
        {
            base.Dispose();

            D3D.Disposer(ref Model, null);
        }
    }
}
