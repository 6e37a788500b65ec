using System;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify the position of a group of beams relatively to a probe.
    /// </summary>
    public interface IBeamPositioning : Model.Data.IBeamPositioning
    {
        /// <summary>
        /// Fired when scan offset is changed.
        /// </summary>
        event Action ScanOffsetChanged;

        /// <summary>
        /// Beam scan offset value relative to the univers [m]
        /// </summary>
        double ScanOffsetRelativeToUniverse { get; set; }

        /// <summary>
        /// Beam index offset value relative to the univers [m]
        /// </summary>
        double IndexOffsetRelativeToUniverse { get; }

        /// <summary>
        /// Beam secondary index offset relative to the univers [m]
        /// </summary>
        double BeamSecondaryOffset { get; }
    }
}
