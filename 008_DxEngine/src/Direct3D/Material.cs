/*
 * Holds the four colour terms of a surface material: ambient, diffuse, specular and emissive. Each
 * is a settable Color4 first given through the constructor.
 */
using SharpDX;
using Buffer = SharpDX.Direct3D11.Buffer;

namespace DxEngine.Direct3D
{
    public class Material
    {
        public Color4 Ambient { get; set; }

        public Color4 Diffuse { get; set; }

        public Color4 Specular { get; set; }

        public Color4 Emissive { get; set; }

        public Material(Color4 ambient, Color4 diffuse, Color4 specular, Color4 emissive)
        {
            Ambient = ambient;
            Diffuse = diffuse;
            Specular = specular;
            Emissive = emissive;
        }
    }
}
