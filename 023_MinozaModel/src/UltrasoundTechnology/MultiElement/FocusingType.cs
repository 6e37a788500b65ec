namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    /// <summary>
    /// Enum for focusing type selection for compound formation.
    /// </summary>
    public enum FocusingType
    {
        /// <summary>
        /// TrueDepth will focus at X,Z use DFocus value.
        /// </summary>
        TrueDepthFocusing,

        /// <summary>
        /// HalfPath will focus at half path use DFocus value.
        /// </summary>
        HalfPathFocusing,

        /// <summary>
        /// Unfocused.
        /// </summary>
        UnfocusedFocusing,

        /// <summary>
        /// Projection.
        /// </summary>
        Projection
    }
}
