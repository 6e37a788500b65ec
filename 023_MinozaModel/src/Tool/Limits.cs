namespace Minoza.Model.Tool
{
    /// <summary>
    /// Define a closed interval limits.
    /// </summary>
    public struct Limits
    {
        /// <summary>
        ///  Minimum of closed interval limits.
        /// </summary>
        public double Minimum;

        /// <summary>
        ///  Maximum of closed interval limits.
        /// </summary>
        public double Maximum;
    }
}
