// Default texture shader of ShaderMesh: vertices carry a position and texture coordinates
// (POSITION, TEXCOORD); the first shader resource is sampled with the mesh's sampler.
cbuffer Projections : register(b0)
{
    float4x4 World;
    float4x4 View;
    float4x4 Projection;
};

Texture2D Texture : register(t0);
SamplerState Sampler : register(s0);

struct VertexInput
{
    float3 Position : POSITION;
    float2 TexCoord : TEXCOORD;
};

struct PixelInput
{
    float4 Position : SV_POSITION;
    float2 TexCoord : TEXCOORD;
};

PixelInput VS(VertexInput input)
{
    PixelInput output;
    output.Position = mul(mul(mul(float4(input.Position, 1), World), View), Projection);
    output.TexCoord = input.TexCoord;
    return output;
}

float4 PS(PixelInput input) : SV_TARGET
{
    return Texture.Sample(Sampler, input.TexCoord);
}
