/*
 * Chooses a built-in colour or texture shader, or a custom shader built from supplied source code.
 */
namespace DxEngine.Direct3D
{
    public enum ShaderMeshType
    {
        DefaultColorShader,

        DefaultTextureShader,

        CustomShaderFromSourceCode
    }
}
