/*
 * Swap-chain variant of the 3D scene, with the same root node and camera defaults plus an
 * id-to-node table. AddNode hands out ids by pre-incrementing IdCounter, so the first id is 1, and
 * Find returns null for an id never added. A frame is rendered by rendering the root node's tree.
 */
using System.Collections.Generic;
using DxEngine.Direct3D;
using SharpDX;
using SharpDX.Windows;

namespace DxEngine.Scene3D
{
    public class SceneSwapChain : D3D11SwapChain, IScene3D
    {
        public SceneNode RootNode { get; }
        public int IdCounter { get; set; }
        public BaseCamera Camera { get; }

        /// <summary>
        /// Holds the nodes registered through AddNode, keyed by their id; nothing in this class
        /// removes entries.
        /// </summary>
        internal readonly Dictionary<int, SceneNode> Nodes;

        public SceneSwapChain(RenderForm window, bool isDebugActive) : base(window, isDebugActive)
        {
            Nodes = new Dictionary<int, SceneNode>();
            RootNode = new SceneNode(this);
            Camera = new Camera();
            // default camera values
            Camera.SetPerspectiveProjParams(1f, 1f, 0.01f, 100f);
            Camera.SetViewParams(new Vector3(0f, 0f, -5f), new Vector3(0f, 1f, 0f));
        }

        public int AddNode(SceneNode node)
        {
            // IdCounter is incremented before use, so after two calls it holds 2 and the second
            // node is stored and returned under 2.
            var actorId = ++IdCounter;
            Nodes[IdCounter] = node;
            return actorId;
        }

        public SceneNode Find(int id)
        {
            if (!Nodes.ContainsKey(id))
                return null;
            return Nodes[id];
        }


        protected override void Dispose(bool disposing)
        {
            RootNode.Dispose();
            base.Dispose(disposing);
        }

        public override void RenderScene(DrawEventArgs args)
        {
            RootNode.Render();
        }
    }
}
