namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify the position of a group of beams relatively to a probe.
    /// Add internal methods used to configure a group.
    /// </summary>
    internal interface IInternalBeamPositioning : IBeamPositioning, Model.Data.IBeamPositioning
    {
        /// <summary>
        /// Sets the scan offset resolution.
        /// </summary>
        void SetScanOffsetResolution(double scanOffsetResolution);

        /// <summary>
        /// Beam skew angle [deg]
        /// </summary>
        double BeamSkewAngle { get; }

        /// <summary>
        /// Beam refracted angle in degrees
        /// </summary>
        double BeamRefractedAngle { get; }
    }
}
