using System.Xml.Serialization;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Defines type of simulation.
    /// </summary>
    /// <remarks>iDOE encoding for this setting is iDOE-2.52.3.1.4.1.15.</remarks>
    public enum EncoderSimulationType
    {
        /// <summary>
        /// Loop around simulation.
        /// </summary>
        LoopAround,

        /// <summary>
        /// Forward reverse simulation.
        /// </summary>
        ForwardReverse,

        /// <summary>
        /// Manual simulation.
        /// </summary>
        Manual
    }
}
