/*
 * Holds one drawable mesh: GPU vertex and index buffers plus a ShaderMesh that draws them.
 * BuildMesh must run once before UpdateMesh, UpdateResources or Render, each of which throws
 * otherwise, and a second BuildMesh also throws. UpdateMesh swaps only the buffers and keeps the
 * shader and textures. Render binds the buffers, then hands the index count and matrices to the
 * ShaderMesh.
 */
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device1 = SharpDX.Direct3D11.Device1;

namespace DxEngine.Direct3D
{
    public class ModelMesh : IDisposable
    {
        private Buffer _vertexBuffer;
        private Buffer _indexBuffer;
        private int _indexCount;

        private ShaderMesh _shaderMesh;
        private VertexBufferBinding _bufferBinding;

        /// <summary>
        /// Passed to ShaderMesh.Render on every draw.
        /// </summary>
        public bool IsInterpolationOn { get; set; }

        public void BuildMesh<T>(Device1 device,
            T[] vertices,
            uint[] indices,
            TextureAddressMode addressMode,
            ShaderMeshType shaderMeshType,
            ShaderResourceView[] shaderResourceViews,
            byte[] shaderSourceCode = null,
            InputElement[] customInputElements = null,
            bool isDebugShader = false) where T : struct
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));

            if (_shaderMesh != null)
                throw new InvalidOperationException("ModelMesh: mesh already built.");

            // Buffers are created before the ShaderMesh, so a failing ShaderMesh constructor
            // leaves _shaderMesh null and BuildMesh can be called again.
            CreateBuffers(device, vertices, indices);

            _shaderMesh = new ShaderMesh(device,
                addressMode,
                shaderMeshType,
                shaderResourceViews,
                shaderSourceCode,
                customInputElements,
                isDebugShader);
        }

        public void UpdateMesh<T>(Device1 device, T[] vertices, uint[] indices) where T : struct
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));

            if (_shaderMesh == null)
                throw new InvalidOperationException("ModelMesh: call BuildMesh first.");

            CreateBuffers(device, vertices, indices);
        }

        public void UpdateResources(ShaderResourceView[] shaderResourceViews, bool dispose = true)
        {
            if (_shaderMesh == null)
                throw new InvalidOperationException("ModelMesh: call BuildMesh first.");

            if (shaderResourceViews == null)
                throw new ArgumentNullException(nameof(shaderResourceViews));

            _shaderMesh.UpdateTextures(shaderResourceViews, dispose);
        }

        public virtual void Render(DeviceContext deviceContext, Matrix world, Matrix view, Matrix projection)
        {
            if (_shaderMesh == null)
                throw new InvalidOperationException("ModelMesh: call BuildMesh first.");

            // Slot 0 uses the stride computed in CreateBuffers. R32_UInt matches the uint[]
            // indices, and with TriangleList every three indices form one triangle, so 6 indices
            // draw two triangles.
            deviceContext.InputAssembler.SetVertexBuffers(0, _bufferBinding);
            deviceContext.InputAssembler.SetIndexBuffer(_indexBuffer, Format.R32_UInt, 0);
            deviceContext.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;

            _shaderMesh.Render(deviceContext, _indexCount, world, view, projection, IsInterpolationOn);
        }

        public virtual void Dispose()
        {
            D3D.Disposer(ref _indexBuffer, null);
            D3D.Disposer(ref _vertexBuffer, null);
            D3D.Disposer(ref _shaderMesh, null);
        }

        private void CreateBuffers<T>(Device1 device, T[] vertices, uint[] indices) where T : struct
        {
            // Both arrays are checked before the old buffers are released, so a null or empty
            // argument throws and leaves the current buffers in place.
            if (vertices == null || vertices.Length == 0)
                throw new ArgumentException("ModelMesh: vertices is null or empty.", nameof(vertices));

            if (indices == null || indices.Length == 0)
                throw new ArgumentException("ModelMesh: indices is null or empty.", nameof(indices));

            D3D.Disposer(ref _indexBuffer, null);
            D3D.Disposer(ref _vertexBuffer, null);

            _vertexBuffer = Buffer.Create(device, BindFlags.VertexBuffer, vertices);
            _indexBuffer = Buffer.Create(device, BindFlags.IndexBuffer, indices);

            _indexCount = indices.Length;

            // The stride is the byte size of T, recomputed on every call, so UpdateMesh may supply
            // a different vertex type; a 32-byte vertex struct gives a stride of 32.
            _bufferBinding = new VertexBufferBinding(_vertexBuffer, Utilities.SizeOf<T>(), 0);
        }
    }
}
