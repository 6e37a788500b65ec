namespace Minoza.Model
{
    /// <summary>
    /// Per-group S-scan factor arrays that can be checked, fetched and removed, alongside explicit
    /// acquire and release of a synchronization lock.
    /// </summary>
    public interface ISscanFactorsInfo
    {
        void AcquireSynchronizationLock();
        void ReleaseSynchronizationLock();
        bool HasSscanFactorsToTransfer();
        bool HasSscanFactorsToTransfer(int groupIndex);
        float[] GetSscanFactors(int groupIndex);
        void RemoveSscanFactors(int groupIndex);
    }
}
