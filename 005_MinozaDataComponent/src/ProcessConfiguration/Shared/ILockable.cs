namespace Minoza.DataComponent.ProcessConfiguration.Shared
{
    /// <summary>
    /// A value whose lock a caller can hold across several reads and writes.
    /// </summary>
    public interface ILockable
    {
        bool IsLocked { get; }

        void Lock();

        void Unlock();
    }
}
