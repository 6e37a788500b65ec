using System.Xml.Serialization;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Inspection techniques
    /// </summary>
    public enum TfmInspectionTechnique
    {
        /// <summary>
        /// PulseEcho
        /// </summary>
        PulseEcho,

        /// <summary>
        /// Tandem
        /// </summary>
        Tandem
    }
}
