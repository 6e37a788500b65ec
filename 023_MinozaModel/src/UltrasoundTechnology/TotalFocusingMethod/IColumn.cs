namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using Minoza.Model.UltrasoundTechnology.Sizing;

    /// <summary>
    /// An interface representing a column for an AIM.
    /// </summary>
    public interface IColumn
    {
        /// <summary>
        /// Gets the column ID.
        /// </summary>
        uint ID
        {
            // The column ID identifies the column within the AIM.
            get;
        }

        /// <summary>
        /// Gets the column Tcg.
        /// </summary>
        IReadOnlySizingCurve Tcg
        {
            // Each column carries its own read-only TCG curve.
            get;
        }
    }
}
