namespace Minoza.BusinessCore
{
    /// <summary>
    ///     Defines a wedge. A wedge is an object that is designed to be interfaced between transducer and specimen. Its roles
    ///     are
    ///     twofolds:
    ///     the wedge achieves the ultrasound transducer position and orientation constraints necessary to reach the probe
    ///     refraction angle.
    ///     the wedge minimized the tranducer - specimen energy mismatch by injecting undecoherent ultrasound energy using a
    ///     lower material velocity. Because specimen velocity is superior to wedge velocity, the wedge performs beam
    ///     divergence :
    ///     not much faster than wedge velocity close to specimen surface but linearly faster with distance to the specimen
    ///     surface.
    /// </summary>
    public interface IWedge : IGeometricObject
    {
        /// <summary>
        /// Wedge model name.
        /// </summary>
        string Model { get; }

        /// <summary>
        /// Series of the wedge.
        /// </summary>
        string Serie { get; }

        /// <summary>
        /// Free identifier set by the user.
        /// </summary>
        string UserDefinedIdentifier { get; set; }

        /// <summary>
        ///     The the wedge incident refraction angle.
        /// </summary>
        double Angle { get; }

        /// <summary>
        ///    Umafic constant value set for the wedge.
        /// </summary>
        /// <value>The wedge velocity.</value>
        double Velocity { get; }

        /// <summary>
        /// Wedge length; GetWedgeToSpecimenGapInMeters takes this length in meters.
        /// </summary>
        double Length { get; }

        /// <summary>
        /// Wedge width.
        /// </summary>
        double Width { get; }

        /// <summary>
        /// Wedge height.
        /// </summary>
        double Height { get; }
    }
}
