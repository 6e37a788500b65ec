namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Accessor that keeps the value in a local field.
    /// </summary>
    public class LocalValueAccessor<T> : IValueAccessor<T>
    {
        public T Value { get; set; }

        public LocalValueAccessor(T value = default(T))
        {
            Value = value;
        }
    }
}
