namespace Minoza.BusinessCore
{
    /// <summary>
    /// Describes the possible types of positioning corrections scenario.
    /// This is defined by the technology and the correction applied.
    /// The term corrected points should be used with this type definition to precise
    /// the result of a measurement.
    /// For example, in PhasedArray (PA) the measurement is by default the IndexSurface (Sound path depth, corrected in angle and position).
    /// The hierarchy of this enumeration is aligned with the technology towards the least correction incremental status.
    /// </summary>
    public enum UltrasoundPositionCorrectionType
    {
        /// <summary>
        /// No correction must be applied, which means a position is a delay, which is used to represent the sound path.
        /// This is used by the Conventional UT (EMUS, etc.),
        /// the sound path with correction: DigitalZeroToDigitalZeroDelay + FrontDelay + (SoundPath x beamSpeed)
        /// This position is not usable to represent a real dimension or a volume coordinate.
        /// </summary>
        None = 0,

        /// <summary>
        /// A position representing the sound path within an incidence, base class for the PA and FMC.
        /// In this location, the beam path defined by the offset from the centre of the activate elements
        /// is used to scale the sound path time to convert to the half path distance.
        /// /// This is useful for the projection computation, (projection aperture).
        /// </summary>
        SoundPathTime = 1,

        /// <summary>
        /// Half path distance.
        /// </summary>
        HalfPathDistance = 2,

        /// <summary>
        /// Angle corrected depth.
        /// The sound path halved and corrected (Beam Formation), used for the surface position computation.
        /// Only exists for PA and FMC technologies with a beamformed linear inspection.
        /// </summary>
        AngleCorrectedDepth = 3,

        /// <summary>
        /// Angle corrected surface.
        /// The result of the surface position computed from the index depth position in a linear PA, FMC or RT-FMC inspection.
        /// </summary>
        AngleCorrectedSurface = 4,

        /// <summary>
        /// Volume depth.
        /// </summary>
        VolumeDepth = 5,

        /// <summary>
        /// Volume scan.
        /// </summary>
        VolumeScan = 6,

        /// <summary>
        /// Volume index.
        /// </summary>
        VolumeIndex = 7
    }
}
