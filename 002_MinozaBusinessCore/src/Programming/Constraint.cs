namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// State constraint enumeration.
    /// </summary>
    public enum Constraint
    {
        /// <summary>
        /// Ordered from most to least restricted: not shown, shown read-only, editable.
        /// </summary>
        NotAvailable,
        ReadOnly,
        Enabled,
    }
}
