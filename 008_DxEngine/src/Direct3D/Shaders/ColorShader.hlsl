// Default colour shader of ShaderMesh: vertices carry a position and a colour (POSITION, COLOR).
cbuffer Projections : register(b0)
{
    float4x4 World;
    float4x4 View;
    float4x4 Projection;
};

struct VertexInput
{
    float3 Position : POSITION;
    float4 Color : COLOR;
};

struct PixelInput
{
    float4 Position : SV_POSITION;
    float4 Color : COLOR;
};

PixelInput VS(VertexInput input)
{
    PixelInput output;
    output.Position = mul(mul(mul(float4(input.Position, 1), World), View), Projection);
    output.Color = input.Color;
    return output;
}

float4 PS(PixelInput input) : SV_TARGET
{
    return input.Color;
}
