/*
 * Contract for attaching a D3D11 scene to a target and later detaching it.
 */
namespace DxEngine.Direct3D
{
    public interface ISceneRenderTarget
    {
        void AttachScene(D3D11 scene);

        void DetachScene();
    }
}
