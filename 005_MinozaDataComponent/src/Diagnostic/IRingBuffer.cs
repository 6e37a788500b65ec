namespace Minoza.DataComponent.Diagnostic
{
    /// <summary>
    /// A fixed pool of items reused in turn, oldest first.
    /// </summary>
    public interface IRingBuffer<T>
    {
        int Capacity { get; }
        int Count { get; }
        bool IsEmpty { get; }
        bool IsFull { get; }

        T GetNext();
        T Front();
        T Back();
        void PopFront();
        void PopBack();
        void Clear();
    }
}
