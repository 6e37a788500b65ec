/*
 * GPU buffer specialised for TFM data stored as float amplitudes.
 */
namespace Minoza.DataComponent.GpuBuffer
{
    public sealed class TfmBuffer : GpuBuffer<float>
    {
        public TfmBuffer()
        {
        }
    }
}
