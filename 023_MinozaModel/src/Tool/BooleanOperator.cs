namespace Minoza.Model.Tool
{
    /// <summary>
    /// Describes the operator used between multiple boolean values.
    /// </summary>
    public enum BooleanOperator
    {
        /// <summary>
        /// Combine the booleans with an AND operator.
        /// True only if all booleans are true, false otherwise.
        /// </summary>
        And,

        /// <summary>
        /// Combine the booleans with an OR operator.
        /// True if at least on boolean is true, false otherwise.
        /// </summary>
        Or,

        /// <summary>
        /// Do not combine the booleans, return false.
        /// </summary>
        None
    }
}
