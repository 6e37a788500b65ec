using System.Xml.Serialization;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// The encoder type.
    /// </summary>
    public enum EncoderType
    {
        /// <summary>
        /// Axis is time based and do not have external encoder hardware with encoding inputs and inspection module. 
        /// </summary>
        Time,

        /// <summary>
        /// Clock / direction encoder hardware.
        /// </summary>
        ClockDirection,

        /// <summary>
        /// Quad A/B encoder hardware.
        /// </summary>
        Quad,

        /// <summary>
        /// Clicker encoder type.
        /// </summary>
        Clicker
    }

    /// <summary>
    /// The encoder polarity.
    /// </summary>
    public enum EncoderPolarity
    {
        /// <summary>
        /// Normal encoder polarity.
        /// </summary>
        Normal,

        /// <summary>
        /// Inverse encoder polarity.
        /// </summary>
        Inverse
    }
}
