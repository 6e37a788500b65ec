/*
 * Holds a value together with a flag telling whether it was changed to satisfy a rule.
 */
namespace BaseUtil.Net.Value
{
    internal class AdjustmentResult<T>
    {
        public T Value { get; set; }
        public bool WasAdjusted { get; set; }

        public AdjustmentResult(T value, bool wasAdjusted)
        {
            Value = value;
            WasAdjusted = wasAdjusted;
        }
    }
}
