/*
 * An abstract container of meshes that draws and disposes each mesh in list order, passing the
 * same world, view and projection matrices to every mesh.
 */
using SharpDX;
using SharpDX.Direct3D11;
using System;
using System.Collections.Generic;

namespace DxEngine.Direct3D
{
    public abstract class Model : IDisposable
    {
        public List<ModelMesh> Meshes { get; set; }

        protected Model()
        {
            Meshes = new List<ModelMesh>();
        }

        public void Render(DeviceContext deviceContext, Matrix world, Matrix view, Matrix projection)
        {
            foreach (var m in Meshes)
            {
                m.Render(deviceContext, world, view, projection);
            }
        }

        public virtual void Dispose()
        {
            // Only the meshes are disposed; the list keeps its entries.
            foreach (var m in Meshes)
            {
                m.Dispose();
            }
        }
    }
}
