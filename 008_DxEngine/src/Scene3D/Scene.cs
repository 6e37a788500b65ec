/*
 * D3D11 scene that owns a root node and a camera with default projection and view. A frame is
 * rendered by rendering the root node, which walks the node tree.
 */
using DxEngine.Direct3D;
using SharpDX;

namespace DxEngine.Scene3D
{
    public class Scene : D3D11, IScene3D
    {
        public SceneNode RootNode { get; }
        public int IdCounter { get; set; }
        public BaseCamera Camera { get; }

        public Scene()
        {
            RootNode = new SceneNode(this);
            Camera = new Camera();
            // default camera values
            Camera.SetPerspectiveProjParams(1f, 1f, 0.01f, 100f);
            // The eye sits five units back on Z, looking at a point one unit up on Y.
            Camera.SetViewParams(new Vector3(0f, 0f, -5f), new Vector3(0f, 1f, 0f));
        }


        protected override void Dispose(bool disposing)
        {
            // The node tree is disposed before the base class releases its resources.
            RootNode.Dispose();
            base.Dispose(disposing);
        }

        public override void RenderScene(DrawEventArgs args)
        {
            RootNode.Render();
        }
    }
}
