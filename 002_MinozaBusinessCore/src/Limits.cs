namespace Minoza.BusinessCore
{
    /// <summary>
    /// Structure to hold minimum and maximum values.
    /// </summary>
    public struct Limits
    {
        /// <summary>
        /// Nothing here enforces Minimum not above Maximum, so callers must keep that order.
        /// </summary>
        public double Minimum;
        /// <summary>
        /// Upper bound of the range.
        /// </summary>
        public double Maximum;
    }
}
