using Minoza.BusinessCore.Calibration;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify internal access to context usefull for total focusing method applications
    /// </summary>
    public interface IInternalTotalFocusingMethodContext : ITotalFocusingMethodContext
    {
        /// <summary>
        ///     Gets the editable envelope coefficient curve.
        /// </summary>
        ISizingCurve EditableTcgCurve { get; }
    }
}
