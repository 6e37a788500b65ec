namespace Minoza.DataComponent.GpuBuffer
{
    /// <summary>
    /// Identifies a gate of a TFM group.
    /// </summary>
    public enum TfmGateId
    {
        A,
    }
}
